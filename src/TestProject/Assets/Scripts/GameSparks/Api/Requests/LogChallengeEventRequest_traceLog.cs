/*
 * Builds the traceLog challenge event request. It sends a log string and a challenge instance id
 * along with the fixed eventKey, and it returns a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Platform;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_traceLog : GSTypedRequest<LogChallengeEventRequest_traceLog, Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_traceLog() : 
			base("LogChallengeEventRequest"){
			// Set once here for every instance.
			request.AddString("eventKey", "traceLog");
		}
		
		override protected GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

        public LogChallengeEventRequest_traceLog SetChallengeInstanceId( string challengeInstanceId )
        {
            request.AddString("challengeInstanceId", challengeInstanceId );
            return this;
        }
			
		public LogChallengeEventRequest_traceLog Set_log( string value )
		{
			// The log text is added under the log attribute as one string, unchanged.
			request.AddString("log", value);
			return this;
		}
			
	}
}
