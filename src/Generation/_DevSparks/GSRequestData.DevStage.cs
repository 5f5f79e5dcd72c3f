/*
 * Builds two preset requests for one fixed leaderboard, a page of entries or the entries around
 * the player. Each constructor fixes the request type and the board's short code. The chained
 * setters add optional fields to the one request object. BuildResponse hands the reply to this
 * board's typed response, which reads the board's own score field.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_LeagueBoards_prestigeLB : GSTypedRequest<LeaderboardDataRequest_LeagueBoards_prestigeLB, LeaderboardDataResponse_LeagueBoards_prestigeLB>
	{
		public LeaderboardDataRequest_LeagueBoards_prestigeLB() : base("LeaderboardDataRequest"){
			// The board code is stored before any setter runs, so every request of this class
			// targets this board even if no setter is called.
			request.AddString("leaderboardShortCode", "LeagueBoards_prestigeLB");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Choosing this response type is what lets callers read the entry field specific to
			// this board.
			return new LeaderboardDataResponse_LeagueBoards_prestigeLB(response);
		}
		
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
		/// First and last counts go in unchanged as numbers; what they select is decided by the
		/// server, and no range is checked here.
		/// </summary>
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		/// <summary>
		/// Sent as a boolean field; the setter adds it even when the value is false.
		/// </summary>
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
		/// Team types go in as a string list next to team ids; each setter writes its own key, so
		/// the two can be set independently.
		/// </summary>
		public LeaderboardDataRequest_LeagueBoards_prestigeLB SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}

	public class AroundMeLeaderboardRequest_LeagueBoards_prestigeLB : GSTypedRequest<AroundMeLeaderboardRequest_LeagueBoards_prestigeLB, AroundMeLeaderboardResponse_LeagueBoards_prestigeLB>
	{
		/// <summary>
		/// Uses the around-me request type with the same board code. Only the entry counts, the
		/// friend and team filters and social can be set.
		/// </summary>
		public AroundMeLeaderboardRequest_LeagueBoards_prestigeLB() : base("AroundMeLeaderboardRequest"){
			request.AddString("leaderboardShortCode", "LeagueBoards_prestigeLB");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_LeagueBoards_prestigeLB(response);
		}
		
		public AroundMeLeaderboardRequest_LeagueBoards_prestigeLB SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_prestigeLB SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_prestigeLB SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_prestigeLB SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_prestigeLB SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_prestigeLB SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_prestigeLB SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
}
