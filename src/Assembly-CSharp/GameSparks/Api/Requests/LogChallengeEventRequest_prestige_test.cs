/*
 * Builds a "LogChallengeEventRequest" with event key "prestige_test". The challenge instance id is
 * its only caller-set field, and the reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_prestige_test : GSTypedRequest<LogChallengeEventRequest_prestige_test, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_prestige_test() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "prestige_test");
		}
		
		public LogChallengeEventRequest_prestige_test SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The reply is cast to GSData and wrapped in the typed challenge response.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
