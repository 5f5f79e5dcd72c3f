/*
 * Builds a plain "LogEventRequest" with event key "LeagueBoards_postScore". It has no setters, so
 * only the event key is sent, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LeagueBoards_postScore : GSTypedRequest<LogEventRequest_LeagueBoards_postScore, LogEventResponse>
	{
		public LogEventRequest_LeagueBoards_postScore() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_postScore");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
