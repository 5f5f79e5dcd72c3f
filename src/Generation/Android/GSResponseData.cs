/*
 * Typed reply wrappers for one leaderboard. An entry class adds that board's score field to the
 * general entry data. Two response classes expose the reply's data, first and last lists as
 * sequences of those entries. The leaderboard request classes create these from the raw reply in
 * their BuildResponse.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses{
	public class _LeaderboardEntry_LeagueBoards_leaderboard : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_LeagueBoards_leaderboard (GSData data) : base(data){}
		/// <summary>
		/// Reads the number stored under the dashed key; the property name uses an underscore
		/// instead, since a C# name cannot hold a dash.
		/// </summary>
		public long? SUM_entry{
			get{return response.GetNumber("SUM-entry");}
		}
	}
	
	public class LeaderboardDataResponse_LeagueBoards_leaderboard : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_LeagueBoards_leaderboard (GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard> Data_LeagueBoards_leaderboard{
			// Every read builds a new sequence over the list under the data key, mapping each
			// element to this board's entry type through the lambda.
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard>(response.GetObjectList("data"), data => new _LeaderboardEntry_LeagueBoards_leaderboard(data)); }
		}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard> First_LeagueBoards_leaderboard{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard>(response.GetObjectList("first"), data => new _LeaderboardEntry_LeagueBoards_leaderboard(data)); }
		}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard> Last_LeagueBoards_leaderboard{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard>(response.GetObjectList("last"), data => new _LeaderboardEntry_LeagueBoards_leaderboard(data)); }
		}
	}
	
	public class AroundMeLeaderboardResponse_LeagueBoards_leaderboard : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_LeagueBoards_leaderboard (GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard> Data_LeagueBoards_leaderboard{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard>(response.GetObjectList("data"), data => new _LeaderboardEntry_LeagueBoards_leaderboard(data)); }
		}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard> First_LeagueBoards_leaderboard{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard>(response.GetObjectList("first"), data => new _LeaderboardEntry_LeagueBoards_leaderboard(data)); }
		}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard> Last_LeagueBoards_leaderboard{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_leaderboard>(response.GetObjectList("last"), data => new _LeaderboardEntry_LeagueBoards_leaderboard(data)); }
		}
	}

}
