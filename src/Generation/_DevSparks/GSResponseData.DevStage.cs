/*
 * Typed reply wrappers for a second leaderboard. The entry class adds the board's score field,
 * read by the key entry. Both response classes expose the reply's data, first and last lists as
 * sequences of that entry type. Each is built by the matching request class's BuildResponse.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses{
	public class _LeaderboardEntry_LeagueBoards_prestigeLB : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_LeagueBoards_prestigeLB (GSData data) : base(data){}
		/// <summary>
		/// The return type is long?, so callers must handle a null from GetNumber before using the
		/// score.
		/// </summary>
		public long? entry{
			get{return response.GetNumber("entry");}
		}
	}
	
	public class LeaderboardDataResponse_LeagueBoards_prestigeLB : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_LeagueBoards_prestigeLB (GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB> Data_LeagueBoards_prestigeLB{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB>(response.GetObjectList("data"), data => new _LeaderboardEntry_LeagueBoards_prestigeLB(data)); }
		}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB> First_LeagueBoards_prestigeLB{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB>(response.GetObjectList("first"), data => new _LeaderboardEntry_LeagueBoards_prestigeLB(data)); }
		}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB> Last_LeagueBoards_prestigeLB{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB>(response.GetObjectList("last"), data => new _LeaderboardEntry_LeagueBoards_prestigeLB(data)); }
		}
	}
	
	public class AroundMeLeaderboardResponse_LeagueBoards_prestigeLB : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_LeagueBoards_prestigeLB (GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB> Data_LeagueBoards_prestigeLB{
			// The around-me reply reuses the general entry lists; each access wraps the list under
			// its key anew, so repeated reads repeat the mapping.
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB>(response.GetObjectList("data"), data => new _LeaderboardEntry_LeagueBoards_prestigeLB(data)); }
		}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB> First_LeagueBoards_prestigeLB{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB>(response.GetObjectList("first"), data => new _LeaderboardEntry_LeagueBoards_prestigeLB(data)); }
		}
		public GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB> Last_LeagueBoards_prestigeLB{
			get { return new GSEnumerable<_LeaderboardEntry_LeagueBoards_prestigeLB>(response.GetObjectList("last"), data => new _LeaderboardEntry_LeagueBoards_prestigeLB(data)); }
		}
	}

}
