/*
 * Builds three preset server requests. One logs a challenge event with a fixed event key; two
 * fetch entries from one fixed leaderboard, either a page or the entries around the player. Each
 * constructor names the request type and stores the fixed key first. Optional setters then add
 * fields to the same request object and return it, so calls can be chained. BuildResponse turns
 * the raw reply into a typed response, which for the leaderboards exposes entries with that
 * board's own score field.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_watch_video_gem_reward_ad : GSTypedRequest<LogChallengeEventRequest_watch_video_gem_reward_ad, LogChallengeEventResponse>
	{
		/// <summary>
		/// The event key is set here, so callers never supply it; only the challenge id and the
		/// auth field are left to set.
		/// </summary>
		public LogChallengeEventRequest_watch_video_gem_reward_ad() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "watch_video_gem_reward_ad");
		}
		
		/// <summary>
		/// Wraps the reply in the general challenge event response; its constructor takes GSData,
		/// hence the cast.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_watch_video_gem_reward_ad SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// Writes the value under the auth key as a plain string; nothing is checked or encoded
		/// here.
		/// </summary>
		public LogChallengeEventRequest_watch_video_gem_reward_ad Set_auth(string value)
		{
			request.AddString("auth", value);
			return this;
		}
	}

	public class LeaderboardDataRequest_LeagueBoards_leaderboard : GSTypedRequest<LeaderboardDataRequest_LeagueBoards_leaderboard, LeaderboardDataResponse_LeagueBoards_leaderboard>
	{
		public LeaderboardDataRequest_LeagueBoards_leaderboard() : base("LeaderboardDataRequest"){
			request.AddString("leaderboardShortCode", "LeagueBoards_leaderboard");
		}
		
		/// <summary>
		/// Returns the board-specific response, so callers get entries typed with this board's
		/// score field rather than the general ones.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_LeagueBoards_leaderboard(response);
		}
		
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// The count goes in unchanged as a number; the setter checks no range, so any limits are
		/// the server's.
		/// </summary>
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
		/// The list goes to AddStringList as given; this setter adds no filtering of its own.
		/// </summary>
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_LeagueBoards_leaderboard SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}

	public class AroundMeLeaderboardRequest_LeagueBoards_leaderboard : GSTypedRequest<AroundMeLeaderboardRequest_LeagueBoards_leaderboard, AroundMeLeaderboardResponse_LeagueBoards_leaderboard>
	{
		/// <summary>
		/// Unlike the class above, this one offers no offset or challenge id setter; callers can
		/// only set the entry counts and the social, friend and team filters.
		/// </summary>
		public AroundMeLeaderboardRequest_LeagueBoards_leaderboard() : base("AroundMeLeaderboardRequest"){
			request.AddString("leaderboardShortCode", "LeagueBoards_leaderboard");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_LeagueBoards_leaderboard(response);
		}
		
		public AroundMeLeaderboardRequest_LeagueBoards_leaderboard SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_leaderboard SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_leaderboard SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_leaderboard SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_leaderboard SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_leaderboard SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_LeagueBoards_leaderboard SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
}
