/*
 * Builds a "LogChallengeEventRequest" with event key "command". It carries a challenge instance id
 * and a "cmd" string, and the server reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_command : GSTypedRequest<LogChallengeEventRequest_command, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_command() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "command");
		}
		
		public LogChallengeEventRequest_command SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The cmd text is forwarded unchanged under the key "cmd"; this class neither parses nor
		/// checks it.
		/// </summary>
		public LogChallengeEventRequest_command Set_cmd( string value )
		{
			request.AddString("cmd", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
