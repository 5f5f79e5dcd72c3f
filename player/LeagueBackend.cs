// The server's league board: a LeaderboardDataRequest for a league instance answers with the board in backend/league/leaderboard.json, the player's own row marked "$playerId"; after a battle the board with the player's new prestige is sent as the league challenge's change.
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
                var rows = (List<object>)GSJson.From(WithPlayer(File.ReadAllText(Path.Combine(BackendData.Folder, "league", "leaderboard.json"))));
                var data = rows.Take((int)request.GetLong("entryCount")).ToList();
                return new GSData(new Dictionary<string, object> { { "data", data } });
            });
        }

        /// <summary>The player's league board after a battle (the player's entry its new prestige, the rows ranked again), sent as the league challenge's change.</summary>
        public static void PushChallenge(long prestige)
        {
            var rows = ((List<object>)GSJson.From(WithPlayer(File.ReadAllText(Path.Combine(BackendData.Folder, "league", "leaderboard.json"))))).Cast<Dictionary<string, object>>().ToList();
            rows.First(r => (string)r["userId"] == Backend.PlayerId)["entry"] = prestige;
            rows = rows.OrderByDescending(r => System.Convert.ToInt64(r["entry"])).ToList();
            for (var i = 0; i < rows.Count; i++) rows[i]["rank"] = i + 1;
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
