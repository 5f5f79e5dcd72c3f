/*
 * Builds a "LogChallengeEventRequest" with event key "mountLevelUp_test". It carries a challenge
 * instance id and a "mount" string, and the server reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_mountLevelUp_test : GSTypedRequest<LogChallengeEventRequest_mountLevelUp_test, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_mountLevelUp_test() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "mountLevelUp_test");
		}
		
		public LogChallengeEventRequest_mountLevelUp_test SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The mount value is sent as a plain string under the key "mount", exactly as the caller
		/// passes it.
		/// </summary>
		public LogChallengeEventRequest_mountLevelUp_test Set_mount( string value )
		{
			request.AddString("mount", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
