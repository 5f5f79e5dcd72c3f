/*
 * Defines the setPrestige_dev challenge event request. It adds a numeric prestige attribute and a
 * challenge instance id to the fixed eventKey, and it wraps replies as LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_setPrestige_dev : GSTypedRequest<LogChallengeEventRequest_setPrestige_dev, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_setPrestige_dev() : 
			base("LogChallengeEventRequest"){
			request.AddString("eventKey", "setPrestige_dev");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_setPrestige_dev SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_setPrestige_dev Set_prestige( long value )
		{
			// Unlike the string setters, prestige is added with AddNumber, so the attribute is
			// sent as a number taken from a long.
			request.AddNumber("prestige", value);
			return this;
		}
			
	}
}
