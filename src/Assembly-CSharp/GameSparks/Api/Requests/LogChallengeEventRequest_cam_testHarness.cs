/*
 * Builds a "LogChallengeEventRequest" with event key "cam_testHarness". The challenge instance id
 * is its only caller-set field, and the reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_cam_testHarness : GSTypedRequest<LogChallengeEventRequest_cam_testHarness, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_cam_testHarness() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "cam_testHarness");
		}
		
		public LogChallengeEventRequest_cam_testHarness SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The reply is cast to GSData before it is wrapped in the typed challenge response.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
