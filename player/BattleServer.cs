// The player's matchmaking and room server data: GameSparks matchmaking finds a match of four riders, and the Photon room's plugin scripts a short battle (countdown, length) whose result comes from the riders' fan points; the backend then changes the player's record (prestige, in a ranked match only, FFA_RANK; chest, gold) and sends the league board and the achievements.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using GA.Network;
using GameSparks.Core;
using GameSparksStandIn;
using PhotonStandIn;

namespace Player
{
    public static class BattleServer
    {
        public const string MatchId = "match-1";
        public static readonly string[] Riders = { "Ash", "Birch", "Cedar" };
        public const int CountDown = 3;
        public const int Length = 20;

        /// <summary>The prestige change of each place, best first; riders level on fan points share the last of their places.</summary>
        static readonly int[] PlaceChange = { 80, 50, -20, -40 };
        /// <summary>The other riders' prestige, by name.</summary>
        static readonly Dictionary<string, int> prestige = new Dictionary<string, int>();
        /// <summary>The matchmaking requests so far: a cancel ends the search before it, and the seats it would add.</summary>
        static int searches;
        /// <summary>The match's short code is FFA_CASUAL (CasualBattleButton): no rider's prestige changes.</summary>
        static bool casual;

        public static void Hand()
        {
            prestige.Clear();
            Backend.Answer("MatchmakingRequest", null, request =>
            {
                var search = ++searches;
                if (request.GetString("action") == "cancel") return new GSData();
                casual = request.GetString("matchShortCode") == "FFA_CASUAL";
                Server.After(1f, () =>
                {
                    if (search != searches) return;
                    Server.AddPlayer(Riders[0]);
                    Backend.SendMessage("MatchFoundMessage", new GSData(new Dictionary<string, object> { { "matchId", MatchId } }));
                });
                for (var i = 1; i < Riders.Length; i++)
                {
                    var rider = Riders[i];
                    Server.After(1f + 1.5f * i, () => { if (search == searches) Server.AddPlayer(rider); });
                }
                return new GSData();
            });

            Server.Handle(CustomEventCode.kReadyToStartBattle, e =>
            {
                BattleMatch.Begin(CountDown);
                Server.Raise(CustomEventCode.kNotiCountDown, Content(CountDown));
                Server.Raise(CustomEventCode.NotiStartBattle, Content(0L, Length), CountDown);
                Server.After(CountDown + Length, () => End(e.Sender));
                NetplayBot.Play(new List<Seat>(Server.Players).Find(p => p.NickName == Riders[0]).Actor, CountDown);
            });

            Server.Handle((byte)NetworkEvents.NEntityCreate, e => Server.Raise(e.Code, e.Content, 0f, e.Sender));
            NetplayServer.Hand();
        }

        /// <summary>An event's content: the values under the keys 1, 2, ... in order.</summary>
        public static Hashtable Content(params object[] values)
        {
            var table = new Hashtable();
            for (var i = 0; i < values.Length; i++) table[(byte)(i + 1)] = values[i];
            return table;
        }

        /// <summary>The battle's end: the riders' fan points synced, then the result by place; the backend pushes the player's new prestige (and the league board) before the result arrives.</summary>
        static void End(int actor)
        {
            var riders = Server.Players.ToList();
            var points = riders.ToDictionary(p => p.Actor, p => NetplayServer.FanPoints(p.Actor));
            NetplayWorldServer.FanPoints(points.SelectMany(p => new[] { p.Key, p.Value }).ToArray());
            Server.Raise(CustomEventCode.NotiEndBattle, Content());
            var values = new List<object>();
            var result = Reward(actor, Place(points, actor), values);
            values.Add((byte)riders.Count);
            foreach (var rider in riders.OrderByDescending(p => points[p.Actor]))
            {
                values.Add(rider.Actor);
                values.Add(points[rider.Actor]);
                values.Add(rider.Actor == actor ? (int)PlayerRecord.Long(Wallet, "prestige") : Prestige(rider.NickName, Change(Place(points, rider.Actor))));
            }
            values.Add(BattleMatch.Json(actor, result));
            Server.Raise(CustomEventCode.NotiBattleResult, Content(values.ToArray()), 0.5f);
        }

        /// <summary>The rider's place (0 best): the riders with at least its fan points, less one.</summary>
        static int Place(Dictionary<int, int> points, int actor)
        {
            return points.Values.Count(p => p >= points[actor]) - 1;
        }

        /// <summary>The prestige change of a place: none in a casual match.</summary>
        static int Change(int place) { return casual ? 0 : PlaceChange[place]; }

        static int Prestige(string rider, int change)
        {
            int now;
            prestige.TryGetValue(rider, out now);
            return prestige[rider] = System.Math.Max(0, now + change);
        }

        public static Dictionary<string, object> Wallet { get { return PlayerRecord.Dict(PlayerRecord.Dict(PlayerRecord.Bundle, "prestigeWallet"), "free_for_all"); } }

        /// <summary>The division of a prestige: the prestige table's first threshold above it.</summary>
        public static int Division(long amount)
        {
            var table = ((List<object>)PlayerRecord.Meta["prestige_table"]).Select(System.Convert.ToInt64).ToList();
            var division = table.FindIndex(t => t > amount);
            return division < 0 ? table.Count : division;
        }

        /// <summary>The player's record after its place: the prestige change (pushed with the league board), a chest of its arena's tier in the first empty battle chest slot (else the slots-full flag),
        /// gold from its division's range by place (pushed); the achievements; the result's first values and the match JSON's fields.</summary>
        static Dictionary<string, object> Reward(int actor, int place, List<object> values)
        {
            var wallet = Wallet;
            var before = PlayerRecord.Long(wallet, "prestige");
            var now = System.Math.Max(0L, before + Change(place));
            wallet["prestige"] = now;
            wallet["difference"] = now - before;
            wallet["highestValue"] = System.Math.Max(PlayerRecord.Long(wallet, "highestValue"), now);
            Backend.SendScriptMessage("data_update_prestigewallet", new GSData(new Dictionary<string, object> { { "free_for_all", wallet } }));
            LeagueBackend.PushChallenge(now);

            var division = Division(now);
            var meta = PlayerRecord.Meta;
            var arena = System.Convert.ToInt32(((List<object>)meta["prestige_arena_table"])[division]);
            var tier = arena > 1 ? "ChestGold" : "ChestSilver";
            var chests = (List<object>)PlayerRecord.Bundle["battleChest"];
            var slot = chests.FindIndex(c => (string)((Dictionary<string, object>)c)["chestTier"] == "empty");
            var tierInfo = ((List<object>)PlayerRecord.Dict(PlayerRecord.Read("retrieve_chest_tierinfo"), "info")["items"]).Cast<Dictionary<string, object>>().First(t => (string)t["id"] == tier);
            var chest = new Dictionary<string, object>
            {
                { "id", slot }, { "createdAt", System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "isOpened", false }, { "chestTier", tier },
                { "openDateTime", -1L }, { "dropCount", tierInfo["dropCount"] }, { "chestDivision", division }, { "timesAdvanced", 0L },
            };
            if (slot >= 0) chests[slot] = chest;

            var min = System.Convert.ToInt32(((List<object>)meta["prestige_gold_min_table"])[division]);
            var max = System.Convert.ToInt32(((List<object>)meta["prestige_gold_max_table"])[division]);
            var gold = min + (max - min) * (PlaceChange.Length - 1 - place) / (PlaceChange.Length - 1);
            PlayerRecord.Wallet["gold"] = PlayerRecord.Long(PlayerRecord.Wallet, "gold") + gold;
            PlayerRecord.PushWallet();

            Achievement("battles_played", "increment");
            if (Division(before) < division) Achievement("division_up", "reward");

            values.AddRange(new object[] { slot < 0 ? (byte)1 : (byte)0, GSJson.To(chest), gold });
            return new Dictionary<string, object>
            {
                { "match_id", MatchId }, { "arena_id", "arena_" + arena }, { "position_acquired", place + 1 }, { "total_players", Server.Players.Count() },
                { "tie", Server.Players.Count(p => p.Actor != actor && NetplayServer.FanPoints(p.Actor) == NetplayServer.FanPoints(actor)) > 0 ? 1 : 0 },
                { "prestige", now }, { "prestige_acquired", now - before }, { "max_prestige", wallet["highestValue"] },
                { "gold_acquired", gold }, { "gold_balance", PlayerRecord.Wallet["gold"] }, { "gem_balance", PlayerRecord.Wallet["gems"] },
            };
        }

        static void Achievement(string name, string type)
        {
            var ids = new Dictionary<string, object> { { "and", "ga_" + name }, { "ios", "ga_" + name } };
            Backend.SendScriptMessage("ACHIEVEMENT_EVENT", new GSData(new Dictionary<string, object> { { "name", name }, { "platformIds", ids }, { "step", 1 }, { "type", type } }));
        }
    }
}
