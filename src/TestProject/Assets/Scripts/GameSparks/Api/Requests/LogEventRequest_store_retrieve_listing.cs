/*
 * Defines the store_retrieve_listing LogEventRequest, which adds a store_type string to the fixed
 * eventKey and wraps replies as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_store_retrieve_listing : GSTypedRequest<LogEventRequest_store_retrieve_listing, Responses.LogEventResponse>
	{
		public LogEventRequest_store_retrieve_listing() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "store_retrieve_listing");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_store_retrieve_listing Set_store_type( string value )
		{
			// Stores store_type as a string attribute and returns this for chaining.
			request.AddString("store_type", value);
			return this;
		}
			
	}
}
