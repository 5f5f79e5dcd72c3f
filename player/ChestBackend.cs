// The server's chest clocks: a chest unlocked now opens after its tier's hours; the player's unlocking chest opens two hours after login.
using System;
using System.Collections.Generic;
using System.IO;
using GameSparks.Core;
using GameSparksStandIn;

namespace Player
{
    public static class ChestBackend
    {
        static readonly Dictionary<string, int> Hours = new Dictionary<string, int> { { "ChestWood", 1 }, { "ChestSilver", 3 }, { "ChestGold", 8 } };

        static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }

        public static void Hand()
        {
            var json = File.ReadAllText(Path.Combine(BackendData.Folder, "unlockChest.json"));
            Backend.Handle("LogEventRequest", "unlockChest", request =>
            {
                var data = (Dictionary<string, object>)GSJson.From(json);
                data["openDateTime"] = Now + Hours[request.GetString("chestTier")] * 3600000L;
                return new GSData(data);
            });
        }

        public static void WithBundle(Dictionary<string, object> bundle)
        {
            foreach (Dictionary<string, object> chest in (List<object>)bundle["battleChest"])
            {
                if (Convert.ToInt64(chest["openDateTime"]) > 0) chest["openDateTime"] = Now + 2 * 3600000L;
            }
        }
    }
}
