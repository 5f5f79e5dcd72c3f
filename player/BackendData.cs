// Hands the backend stand-in the game's server data from backend/: each file answers the LogEvent of its name.
using System;
using System.Collections.Generic;
using System.IO;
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
        }

        static GSData Answer(string key, string json)
        {
            var data = (Dictionary<string, object>)GSJson.From(json);
            if (key == "retrieve_player_bundle")
            {
                var bundle = (Dictionary<string, object>)data["bundle"];
                bundle["_id"] = Backend.PlayerId;
                PushWallets(bundle);
            }
            return new GSData(data);
        }

        /// <summary>The server pushes the player's wallets to the game's wallet modules with the bundle.</summary>
        static void PushWallets(Dictionary<string, object> bundle)
        {
            Backend.SendScriptMessage("data_update_currencywallet", new GSData((Dictionary<string, object>)bundle["wallet"]));
            Backend.SendScriptMessage("data_update_prestigewallet", new GSData((Dictionary<string, object>)bundle["prestigeWallet"]));
        }
    }
}
