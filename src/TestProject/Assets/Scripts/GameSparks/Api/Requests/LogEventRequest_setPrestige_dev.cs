/*
 * Defines the setPrestige_dev LogEventRequest, which adds a numeric prestige attribute to the
 * fixed eventKey and wraps replies as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_setPrestige_dev : GSTypedRequest<LogEventRequest_setPrestige_dev, Responses.LogEventResponse>
	{
		public LogEventRequest_setPrestige_dev() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "setPrestige_dev");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
		public LogEventRequest_setPrestige_dev Set_prestige( long value )
		{
			// AddNumber sends the long as a number, not as text.
			request.AddNumber("prestige", value);
			return this;
		}
			
	}
}
