/*
 * Builds a plain "LogEventRequest" with event key "cam_testHarness". It has no setters, so only
 * the event key is sent, and the reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_cam_testHarness : GSTypedRequest<LogEventRequest_cam_testHarness, LogEventResponse>
	{
		public LogEventRequest_cam_testHarness() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "cam_testHarness");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
