/*
 * Builds a plain "LogEventRequest" with event key "player_leaderboard_entry". It carries a numeric
 * "score_val" and a "playerName" string, and the server reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_player_leaderboard_entry : GSTypedRequest<LogEventRequest_player_leaderboard_entry, LogEventResponse>
	{
		public LogEventRequest_player_leaderboard_entry() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "player_leaderboard_entry");
		}
		
		/// <summary>
		/// score_val is sent as a number through AddNumber, taken from a long.
		/// </summary>
		public LogEventRequest_player_leaderboard_entry Set_score_val( long value )
		{
			request.AddNumber("score_val", value);
			return this;
		}
		public LogEventRequest_player_leaderboard_entry Set_playerName( string value )
		{
			request.AddString("playerName", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
