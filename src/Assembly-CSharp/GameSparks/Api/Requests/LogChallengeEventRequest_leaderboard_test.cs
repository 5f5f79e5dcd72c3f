/*
 * Builds a "LogChallengeEventRequest" with event key "leaderboard_test". The challenge instance id
 * is its only caller-set field, and the reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_leaderboard_test : GSTypedRequest<LogChallengeEventRequest_leaderboard_test, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_leaderboard_test() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "leaderboard_test");
		}
		
		/// <summary>
		/// Returns this so the id can be set in the same expression that creates the request.
		/// </summary>
		public LogChallengeEventRequest_leaderboard_test SetChallengeInstanceId(string challengeInstanceId)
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
