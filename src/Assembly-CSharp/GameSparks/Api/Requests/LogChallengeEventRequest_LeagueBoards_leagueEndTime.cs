/*
 * Builds a "LogChallengeEventRequest" with event key "LeagueBoards_leagueEndTime". The caller can
 * add a challenge instance id and a leagueId string through chained setters, and the server reply
 * is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LeagueBoards_leagueEndTime : GSTypedRequest<LogChallengeEventRequest_LeagueBoards_leagueEndTime, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LeagueBoards_leagueEndTime() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_leagueEndTime");
		}
		
		public LogChallengeEventRequest_LeagueBoards_leagueEndTime SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// leagueId is sent as a string exactly as given; this class does not check or convert it.
		/// </summary>
		public LogChallengeEventRequest_LeagueBoards_leagueEndTime Set_leagueId( string value )
		{
			request.AddString("leagueId", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
