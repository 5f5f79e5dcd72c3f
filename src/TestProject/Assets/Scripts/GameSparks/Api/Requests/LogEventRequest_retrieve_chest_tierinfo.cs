/*
 * Defines the retrieve_chest_tierinfo LogEventRequest. It has no setters, sends only its fixed
 * eventKey, and returns the reply as a LogEventResponse built from GSData.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_retrieve_chest_tierinfo : GSTypedRequest<LogEventRequest_retrieve_chest_tierinfo, Responses.LogEventResponse>
	{
		public LogEventRequest_retrieve_chest_tierinfo() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "retrieve_chest_tierinfo");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
	}
}
