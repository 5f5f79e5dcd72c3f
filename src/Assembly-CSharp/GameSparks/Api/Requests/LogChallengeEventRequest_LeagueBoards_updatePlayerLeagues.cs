/*
 * Builds a "LogChallengeEventRequest" with event key "LeagueBoards_updatePlayerLeagues". Besides
 * the challenge instance id, it carries four string attributes: leagueId, jsonOldLeague,
 * jsonCurrentLeague and leagueType. Each setter adds its value to the shared request object and
 * returns the same instance, so a full request can be assembled in one chained expression before
 * sending. The reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LeagueBoards_updatePlayerLeagues : GSTypedRequest<LogChallengeEventRequest_LeagueBoards_updatePlayerLeagues, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LeagueBoards_updatePlayerLeagues() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LeagueBoards_updatePlayerLeagues");
		}
		
		public LogChallengeEventRequest_LeagueBoards_updatePlayerLeagues SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LeagueBoards_updatePlayerLeagues Set_leagueId( string value )
		{
			request.AddString("leagueId", value);
			return this;
		}
		/// <summary>
		/// jsonOldLeague and jsonCurrentLeague go through AddString as plain text, so any
		/// structured content must already be serialized by the caller; nothing here encodes or
		/// checks it.
		/// </summary>
		public LogChallengeEventRequest_LeagueBoards_updatePlayerLeagues Set_jsonOldLeague( string value )
		{
			request.AddString("jsonOldLeague", value);
			return this;
		}
		public LogChallengeEventRequest_LeagueBoards_updatePlayerLeagues Set_jsonCurrentLeague( string value )
		{
			request.AddString("jsonCurrentLeague", value);
			return this;
		}
		public LogChallengeEventRequest_LeagueBoards_updatePlayerLeagues Set_leagueType( string value )
		{
			request.AddString("leagueType", value);
			return this;
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
	}
}
