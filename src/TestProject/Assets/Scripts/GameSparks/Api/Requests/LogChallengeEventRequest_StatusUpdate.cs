/*
 * Defines the StatusUpdate variant of a LogChallengeEventRequest. It carries only the fixed event
 * key and an optional challenge instance id, and it returns a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_StatusUpdate : GSTypedRequest<LogChallengeEventRequest_StatusUpdate, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_StatusUpdate() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "StatusUpdate");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_StatusUpdate SetChallengeInstanceId( string challengeInstanceId )
        {
            // Returns this so the setter can be chained before the request is sent.
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
	}
}
