/*
 * Builds a "LogChallengeEventRequest" with event key "LeagueBoards_postScore". The challenge
 * instance id is its only caller-set field, and the reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LeagueBoards_postScore : GSTypedRequest<LogChallengeEventRequest_LeagueBoards_postScore, LogChallengeEventResponse>
	{
		/// <summary>
		/// The base constructor argument picks the request type, and the eventKey line below picks
		/// the event within that type.
		/// </summary>
		public LogChallengeEventRequest_LeagueBoards_postScore() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_postScore");
		}
		
		public LogChallengeEventRequest_LeagueBoards_postScore SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
