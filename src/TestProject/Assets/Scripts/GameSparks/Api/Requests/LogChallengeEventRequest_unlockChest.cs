/*
 * Defines the unlockChest challenge event request. Beyond the challenge instance id it carries a
 * numeric index and a chestTier string, each set by a chained call on the same instance.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_unlockChest : GSTypedRequest<LogChallengeEventRequest_unlockChest, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_unlockChest() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "unlockChest");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_unlockChest SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_unlockChest Set_index( long value )
		{
			// index goes through AddNumber from a long, so it is sent as a number rather than as
			// text.
			request.AddNumber("index", value);
			return this;
		}
			
		public LogChallengeEventRequest_unlockChest Set_chestTier( string value )
		{
			// chestTier is a plain string.
			request.AddString("chestTier", value);
			return this;
		}
			
	}
}
