// The server's league board: a LeaderboardDataRequest for a league instance answers with the others' rows in backend/league/leaderboard.json and the player's own row (marked "$playerId") at the record's prestige, ranked by prestige; after a battle the board with the player's new prestige is sent as the league challenge's change. LeagueBoards_leagueEndTime answers the league's times (backend/LeagueBoards_leagueEndTime.json) with the division of the record's prestige.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Core;
using GameSparksStandIn;

namespace Player
{
    public static class LeagueBackend
    {
        public static void Hand()
        {
            Backend.Answer("LeaderboardDataRequest", null, request =>
            {
                var data = Board(PlayerRecord.Long(BattleServer.Wallet, "prestige")).Take((int)request.GetLong("entryCount")).Cast<object>().ToList();
                return new GSData(new Dictionary<string, object> { { "data", data } });
            });
            Backend.Handle("LogEventRequest", "LeagueBoards_leagueEndTime", request =>
            {
                var times = PlayerRecord.Read("LeagueBoards_leagueEndTime");
                var division = BattleServer.Division(PlayerRecord.Long(BattleServer.Wallet, "prestige"));
                times["leagueDiv"] = ((List<object>)PlayerRecord.Meta["prestigename_table"])[division];
                times["divNumber"] = division + 1;
                return new GSData(times);
            });
        }

        /// <summary>The league board: the player's entry that prestige, the rows ranked by entry.</summary>
        static List<Dictionary<string, object>> Board(long prestige)
        {
            var rows = ((List<object>)GSJson.From(WithPlayer(File.ReadAllText(Path.Combine(BackendData.Folder, "league", "leaderboard.json"))))).Cast<Dictionary<string, object>>().ToList();
            rows.First(r => (string)r["userId"] == Backend.PlayerId)["entry"] = prestige;
            rows = rows.OrderByDescending(r => System.Convert.ToInt64(r["entry"])).ToList();
            for (var i = 0; i < rows.Count; i++) rows[i]["rank"] = i + 1;
            return rows;
        }

        /// <summary>The player's league board after a battle (the player's entry its new prestige, the rows ranked again), sent as the league challenge's change.</summary>
        public static void PushChallenge(long prestige)
        {
            var rows = Board(prestige);
            var league = (Dictionary<string, object>)((List<object>)PlayerRecord.Dict(PlayerRecord.Bundle, "leagueModule")["leagueData"])[0];
            var challenge = new Dictionary<string, object> { { "challengeId", league["leagueId"] } };
            Backend.SendMessage("ChallengeChangedMessage", new GSData(new Dictionary<string, object> { { "challenge", challenge }, { "leaderboardData", rows.Cast<object>().ToList() } }));
        }

        /// <summary>The server's data names the player's own rows by id.</summary>
        public static string WithPlayer(string json)
        {
            return json.Replace("$playerId", Backend.PlayerId);
        }
    }
}
