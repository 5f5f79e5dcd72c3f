/*
 * Builds a plain "LogEventRequest" with event key "prestige_test". It has no setters, so only the
 * event key is sent, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_prestige_test : GSTypedRequest<LogEventRequest_prestige_test, LogEventResponse>
	{
		public LogEventRequest_prestige_test() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "prestige_test");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
