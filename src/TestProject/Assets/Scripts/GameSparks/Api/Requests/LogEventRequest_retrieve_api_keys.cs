/*
 * Defines the retrieve_api_keys LogEventRequest, which adds a key_list_id string to the fixed
 * eventKey and wraps replies as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_retrieve_api_keys : GSTypedRequest<LogEventRequest_retrieve_api_keys, Responses.LogEventResponse>
	{
		public LogEventRequest_retrieve_api_keys() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "retrieve_api_keys");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_retrieve_api_keys Set_key_list_id( string value )
		{
			// Stores the value under key_list_id and returns this for chaining.
			request.AddString("key_list_id", value);
			return this;
		}
			
	}
}
