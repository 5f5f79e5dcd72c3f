/*
 * Defines the social_claimreward challenge event request. It carries the fixed eventKey, a
 * challenge instance id and a reward_id string, and it returns a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_social_claimreward : GSTypedRequest<LogChallengeEventRequest_social_claimreward, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_social_claimreward() : 
			base("LogChallengeEventRequest"){
			// No setter in this class changes the key, so each instance targets the same event.
			request.AddString("eventKey", "social_claimreward");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_social_claimreward SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_social_claimreward Set_reward_id( string value )
		{
			// Adds reward_id as given and returns this.
			request.AddString("reward_id", value);
			return this;
		}
			
	}
}
