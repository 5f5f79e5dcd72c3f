// The server's league board: a LeaderboardDataRequest for a league instance answers with the board in backend/league/leaderboard.json, the player's own row marked "$playerId".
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

        /// <summary>The server's data names the player's own rows by id.</summary>
        public static string WithPlayer(string json)
        {
            return json.Replace("$playerId", Backend.PlayerId);
        }
    }
}
