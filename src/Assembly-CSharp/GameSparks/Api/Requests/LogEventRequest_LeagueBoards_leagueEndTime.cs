/*
 * Builds a plain "LogEventRequest" with event key "LeagueBoards_leagueEndTime". It carries one
 * leagueId string through a chained setter, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LeagueBoards_leagueEndTime : GSTypedRequest<LogEventRequest_LeagueBoards_leagueEndTime, LogEventResponse>
	{
		public LogEventRequest_LeagueBoards_leagueEndTime() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_leagueEndTime");
		}
		
		/// <summary>
		/// leagueId is sent as given, with no checks in this class.
		/// </summary>
		public LogEventRequest_LeagueBoards_leagueEndTime Set_leagueId( string value )
		{
			request.AddString("leagueId", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
