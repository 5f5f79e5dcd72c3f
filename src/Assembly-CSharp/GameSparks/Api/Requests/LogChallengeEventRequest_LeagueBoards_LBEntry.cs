/*
 * Builds a "LogChallengeEventRequest" with event key "LeagueBoards_LBEntry". It carries a
 * challenge instance id and a numeric "entry" attribute, and the server reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LeagueBoards_LBEntry : GSTypedRequest<LogChallengeEventRequest_LeagueBoards_LBEntry, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LeagueBoards_LBEntry() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_LBEntry");
		}
		
		public LogChallengeEventRequest_LeagueBoards_LBEntry SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Unlike the string setters, this one uses AddNumber, so "entry" is sent as a number taken
		/// from a long.
		/// </summary>
		public LogChallengeEventRequest_LeagueBoards_LBEntry Set_entry( long value )
		{
			request.AddNumber("entry", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
