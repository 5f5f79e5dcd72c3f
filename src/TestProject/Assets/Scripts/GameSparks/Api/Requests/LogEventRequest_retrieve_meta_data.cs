/*
 * Defines the retrieve_meta_data LogEventRequest. It carries nothing but the eventKey set in its
 * constructor, and replies are cast to GSData and wrapped as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_retrieve_meta_data : GSTypedRequest<LogEventRequest_retrieve_meta_data, Responses.LogEventResponse>
	{
		public LogEventRequest_retrieve_meta_data() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "retrieve_meta_data");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
	}
}
