/*
 * Builds a "LogChallengeEventRequest" with event key "loadGameData". It carries a challenge
 * instance id and a nested "scriptData" object, and the server reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_loadGameData : GSTypedRequest<LogChallengeEventRequest_loadGameData, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_loadGameData() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "loadGameData");
		}
		
		public LogChallengeEventRequest_loadGameData SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// scriptData is a GSData attached with AddObject, so its contents travel as a nested
		/// object under that single key.
		/// </summary>
		public LogChallengeEventRequest_loadGameData Set_scriptData( GSData value )
		{
			request.AddObject("scriptData", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
