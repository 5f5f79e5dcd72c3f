/*
 * Builds a plain "LogEventRequest" with event key "leaderboard_test". It has no setters, so only
 * the event key is sent, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_leaderboard_test : GSTypedRequest<LogEventRequest_leaderboard_test, LogEventResponse>
	{
		public LogEventRequest_leaderboard_test() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "leaderboard_test");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
