/*
 * Defines the social_confirmlogin challenge event request. It sends only the fixed eventKey and an
 * optional challenge instance id, and replies are wrapped as LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_social_confirmlogin : GSTypedRequest<LogChallengeEventRequest_social_confirmlogin, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_social_confirmlogin() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "social_confirmlogin");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// Casts the reply to GSData and hands it to the response class constructor.
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_social_confirmlogin SetChallengeInstanceId( string challengeInstanceId )
        {
            // Stored under the challengeInstanceId attribute.
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
	}
}
