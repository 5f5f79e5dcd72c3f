/*
 * Builds a "LogChallengeEventRequest" with event key "player_leaderboard_entry". It carries a
 * challenge instance id, a numeric "score_val" and a "playerName" string, and the server reply is
 * wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_player_leaderboard_entry : GSTypedRequest<LogChallengeEventRequest_player_leaderboard_entry, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_player_leaderboard_entry() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "player_leaderboard_entry");
		}
		
		public LogChallengeEventRequest_player_leaderboard_entry SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// score_val is added with AddNumber from a long, so it is sent as a number rather than
		/// text.
		/// </summary>
		public LogChallengeEventRequest_player_leaderboard_entry Set_score_val( long value )
		{
			request.AddNumber("score_val", value);
			return this;
		}
		public LogChallengeEventRequest_player_leaderboard_entry Set_playerName( string value )
		{
			request.AddString("playerName", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
