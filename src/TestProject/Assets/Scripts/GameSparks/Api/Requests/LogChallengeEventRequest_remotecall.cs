/*
 * Defines the remotecall variant of a LogChallengeEventRequest. The constructor pins the eventKey,
 * SetChallengeInstanceId names the challenge, and replies are wrapped as a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_remotecall : GSTypedRequest<LogChallengeEventRequest_remotecall, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_remotecall() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "remotecall");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// The reply object is cast to GSData before wrapping, to match the response class's
			// constructor.
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_remotecall SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		
	}
}
