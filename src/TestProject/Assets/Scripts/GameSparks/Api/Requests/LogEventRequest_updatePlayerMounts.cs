/*
 * Defines the updatePlayerMounts LogEventRequest. It has no setters and sends only the eventKey
 * fixed in its constructor; replies are cast to GSData and wrapped as LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_updatePlayerMounts : GSTypedRequest<LogEventRequest_updatePlayerMounts, Responses.LogEventResponse>
	{
		public LogEventRequest_updatePlayerMounts() : 
			base("LogEventRequest"){
			request.AddString("eventKey", "updatePlayerMounts");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
			
		
	}
}
