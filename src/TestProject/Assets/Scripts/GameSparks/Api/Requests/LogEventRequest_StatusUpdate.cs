/*
 * Defines the StatusUpdate LogEventRequest. It has no setters and sends only its fixed eventKey,
 * and the reply is wrapped as a LogEventResponse after a cast to GSData.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_StatusUpdate : GSTypedRequest<LogEventRequest_StatusUpdate, Responses.LogEventResponse>
	{
		public LogEventRequest_StatusUpdate() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "StatusUpdate");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
	}
}
