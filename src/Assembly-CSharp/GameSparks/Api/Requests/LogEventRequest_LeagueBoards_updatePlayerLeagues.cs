/*
 * Builds a plain "LogEventRequest" with event key "LeagueBoards_updatePlayerLeagues". It carries
 * four strings, leagueId, jsonOldLeague, jsonCurrentLeague and leagueType, each set by a setter
 * that returns the same instance, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LeagueBoards_updatePlayerLeagues : GSTypedRequest<LogEventRequest_LeagueBoards_updatePlayerLeagues, LogEventResponse>
	{
		public LogEventRequest_LeagueBoards_updatePlayerLeagues() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_updatePlayerLeagues");
		}
		
		public LogEventRequest_LeagueBoards_updatePlayerLeagues Set_leagueId( string value )
		{
			request.AddString("leagueId", value);
			return this;
		}
		/// <summary>
		/// The two league fields are plain strings, so the caller must serialize any structured
		/// data before passing it in.
		/// </summary>
		public LogEventRequest_LeagueBoards_updatePlayerLeagues Set_jsonOldLeague( string value )
		{
			request.AddString("jsonOldLeague", value);
			return this;
		}
		public LogEventRequest_LeagueBoards_updatePlayerLeagues Set_jsonCurrentLeague( string value )
		{
			request.AddString("jsonCurrentLeague", value);
			return this;
		}
		public LogEventRequest_LeagueBoards_updatePlayerLeagues Set_leagueType( string value )
		{
			request.AddString("leagueType", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
