/*
 * Builds a plain "LogEventRequest" with event key "LeagueBoards_leagueChecker". It has no setters,
 * so the request holds only the event key; the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LeagueBoards_leagueChecker : GSTypedRequest<LogEventRequest_LeagueBoards_leagueChecker, LogEventResponse>
	{
		public LogEventRequest_LeagueBoards_leagueChecker() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_leagueChecker");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
