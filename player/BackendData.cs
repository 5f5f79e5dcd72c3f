// Hands the backend stand-in the game's server data from backend/: each file answers the LogEvent of its name (with the versions every answer carries, PlayerRecord.Answer); the player's bundle is the player's record (PlayerRecord); the script messages in backend/messages/ (named by their extCode) are pushed when the player's bundle is sent after login.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Core;
using GameSparksStandIn;

namespace Player
{
    public static class BackendData
    {
        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "backend"); } }

        public static void Hand()
        {
            foreach (var file in Directory.GetFiles(Folder, "*.json"))
            {
                var key = Path.GetFileNameWithoutExtension(file);
                var json = File.ReadAllText(file);
                Backend.Handle("LogEventRequest", key, request => Answer(key, json));
            }
            PlayerRecord.Clear();
            StoreBackend.Hand();
            MountBackend.Hand();
            LeagueBackend.Hand();
            ChestBackend.Hand();
            BulletinBackend.Hand();
            var videos = File.ReadAllText(Path.Combine(Folder, "everyplay", "search.json"));
            UnityStandIn.EveryplayApi.Answer = url => SearchVideos(videos, url);
            BattleServer.Hand();
        }

        static GSData Answer(string key, string json)
        {
            var data = (Dictionary<string, object>)GSJson.From(json);
            if (key == "retrieve_player_bundle")
            {
                var bundle = PlayerRecord.Bundle;
                if (!string.IsNullOrEmpty(Backend.DisplayName)) PlayerRecord.Dict(bundle, "infoItem")["name"] = Backend.DisplayName;
                data["bundle"] = bundle;
                PushWallets(bundle);
                StoreBackend.PushWithBundle(bundle);
                foreach (var file in Directory.GetFiles(Path.Combine(Folder, "messages"), "*.json"))
                {
                    Backend.SendScriptMessage(Path.GetFileNameWithoutExtension(file), new GSData((Dictionary<string, object>)GSJson.From(LeagueBackend.WithPlayer(File.ReadAllText(file)))));
                }
                ChestBackend.PushChests("fanMail");
                ChestBackend.PushChests("battleChest");
            }
            return PlayerRecord.Answer(data);
        }

        /// <summary>The Everyplay search: the videos whose metadata match the URL's filter (JSON of "metadata.key": value).</summary>
        public static string SearchVideos(string videos, string url)
        {
            var all = Newtonsoft.Json.Linq.JArray.Parse(videos);
            var at = url.IndexOf("&filter=", StringComparison.Ordinal);
            if (at < 0) return all.ToString();
            var filter = Newtonsoft.Json.Linq.JObject.Parse(url.Substring(at + 8).Split('&')[0]);
            var found = all.Where(v => filter.Properties().All(f => Equals(v.SelectToken(f.Name)?.ToString(), f.Value.ToString())));
            return new Newtonsoft.Json.Linq.JArray(found).ToString();
        }

        /// <summary>The server pushes the player's wallets to the game's wallet modules with the bundle.</summary>
        static void PushWallets(Dictionary<string, object> bundle)
        {
            Backend.SendScriptMessage("data_update_currencywallet", new GSData((Dictionary<string, object>)bundle["wallet"]));
            Backend.SendScriptMessage("data_update_prestigewallet", new GSData((Dictionary<string, object>)bundle["prestigeWallet"]));
        }
    }
}
