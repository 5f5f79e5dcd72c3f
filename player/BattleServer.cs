// The player's matchmaking and room server data: GameSparks matchmaking finds a match of four riders, and the Photon room's plugin scripts a short battle (countdown, length, result).
using System.Collections.Generic;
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

        /// <summary>The player's free-for-all prestige on the server; the battle result adds the player's change and pushes the prestige wallet.</summary>
        public static int Prestige;
        static int highest;
        /// <summary>The matchmaking requests so far: a cancel ends the search before it, and the seats it would add.</summary>
        static int searches;

        public static void Hand()
        {
            Prestige = highest = 0;
            Backend.Answer("MatchmakingRequest", null, request =>
            {
                var search = ++searches;
                if (request.GetString("action") == "cancel") return new GSData();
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
                Server.Raise(CustomEventCode.kNotiCountDown, Content(CountDown));
                Server.Raise(CustomEventCode.NotiStartBattle, Content(0L, Length), CountDown);
                Server.Raise(CustomEventCode.NotiEndBattle, Content(), CountDown + Length);
                Server.Raise(CustomEventCode.NotiBattleResult, Result(), CountDown + Length + 0.5f);
                Server.After(CountDown + Length + 0.5f, () => PushPrestige(e.Sender));
                NetplayBot.Play(new List<Seat>(Server.Players).Find(p => p.NickName == Riders[0]).Actor, CountDown);
            });

            Server.Handle((byte)NetworkEvents.NEntityCreate, e => Server.Raise(e.Code, e.Content, 0f, e.Sender));
            NetplayServer.Hand();
        }

        static Hashtable Content(params object[] values)
        {
            var table = new Hashtable();
            for (var i = 0; i < values.Length; i++) table[(byte)(i + 1)] = values[i];
            return table;
        }

        /// <summary>The backend adds the player's prestige change of the result and pushes the prestige wallet to the game.</summary>
        static void PushPrestige(int actor)
        {
            var change = 120 - 40 * new List<Seat>(Server.Players).FindIndex(p => p.Actor == actor);
            Prestige += change;
            highest = System.Math.Max(highest, Prestige);
            var item = new Dictionary<string, object> { { "prestige", Prestige }, { "difference", change }, { "highestValue", highest } };
            Backend.SendScriptMessage("data_update_prestigewallet", new GSData(new Dictionary<string, object> { { "free_for_all", item } }));
        }

        /// <summary>The result: no chest, 50 gold, then for each player (by actor) fan points and prestige change, best first.</summary>
        static Hashtable Result()
        {
            var values = new List<object> { (byte)0, "", 50 };
            var players = new List<Seat>(Server.Players);
            values.Add((byte)players.Count);
            for (var i = 0; i < players.Count; i++)
            {
                values.Add(players[i].Actor);
                values.Add(100 - 20 * i);
                values.Add(120 - 40 * i);
            }
            values.Add("");
            return Content(values.ToArray());
        }
    }
}
