/*
 * Defines the social_confirmlogin LogEventRequest. It has no setters and sends only the eventKey
 * set in its constructor; replies are cast to GSData and wrapped as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_social_confirmlogin : GSTypedRequest<LogEventRequest_social_confirmlogin, Responses.LogEventResponse>
	{
		public LogEventRequest_social_confirmlogin() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "social_confirmlogin");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
	}
}
