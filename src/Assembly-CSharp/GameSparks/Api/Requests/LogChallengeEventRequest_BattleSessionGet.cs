/*
 * Builds a GameSparks "LogChallengeEventRequest" with the fixed event key "BattleSessionGet". The
 * caller can add a challenge instance id through a chained setter, and the server reply comes back
 * as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_BattleSessionGet : GSTypedRequest<LogChallengeEventRequest_BattleSessionGet, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_BattleSessionGet() : 
				base("LogChallengeEventRequest")
		{
			// The event key is written once, at construction, so every instance targets this event
			// whichever setters are called afterwards.
			request.AddString("eventKey", "BattleSessionGet");
		}
		
		public LogChallengeEventRequest_BattleSessionGet SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
