/*
 * Builds a "LogChallengeEventRequest" with event key "LeagueBoards_leagueChecker". The challenge
 * instance id is the only field the caller sets, and the reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LeagueBoards_leagueChecker : GSTypedRequest<LogChallengeEventRequest_LeagueBoards_leagueChecker, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LeagueBoards_leagueChecker() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_leagueChecker");
		}
		
		/// <summary>
		/// Returning this lets the call chain straight off construction, as in new
		/// LogChallengeEventRequest_LeagueBoards_leagueChecker().SetChallengeInstanceId(id).
		/// </summary>
		public LogChallengeEventRequest_LeagueBoards_leagueChecker SetChallengeInstanceId(string challengeInstanceId)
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
