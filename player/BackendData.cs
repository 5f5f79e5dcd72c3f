// Hands the backend stand-in the game's server data from backend/: each file answers the LogEvent of its name; the script messages in backend/messages/ (named by their extCode) are pushed when the player's bundle is sent after login.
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
                ((Dictionary<string, object>)data["bundle"])["_id"] = Backend.PlayerId;
                foreach (var file in Directory.GetFiles(Path.Combine(Folder, "messages"), "*.json"))
                {
                    Backend.SendScriptMessage(Path.GetFileNameWithoutExtension(file), new GSData((Dictionary<string, object>)GSJson.From(File.ReadAllText(file))));
                }
            }
            return new GSData(data);
        }
    }
}
