/*
 * Defines the updatePlayerMounts challenge event request. It sends only the fixed eventKey and a
 * challenge instance id, and it wraps replies as LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_updatePlayerMounts : GSTypedRequest<LogChallengeEventRequest_updatePlayerMounts, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_updatePlayerMounts() : 
			base("LogChallengeEventRequest"){
			// Fixed at construction.
			request.AddString("eventKey", "updatePlayerMounts");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_updatePlayerMounts SetChallengeInstanceId( string challengeInstanceId )
        {
            // Returning this lets the id be set inline while building the request.
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
	}
}
