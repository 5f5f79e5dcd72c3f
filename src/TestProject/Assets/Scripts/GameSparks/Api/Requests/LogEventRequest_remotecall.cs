/*
 * Defines the remotecall LogEventRequest. The constructor sets the eventKey, no other attributes
 * can be added here, and replies become a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_remotecall : GSTypedRequest<LogEventRequest_remotecall, Responses.LogEventResponse>
	{
		public LogEventRequest_remotecall() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "remotecall");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
	}
}
