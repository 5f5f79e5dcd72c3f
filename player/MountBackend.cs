// The server's mounts on the player's record: the mount level data as the player's mounts stand, a mount's level-up (its XP and gold as the meta data's mount level table says, its stats grown by the level factor), and the potion loadout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameSparks.Core;
using GameSparksStandIn;

namespace Player
{
    public static class MountBackend
    {
        public static void Hand()
        {
            Backend.Handle("LogEventRequest", "retrieve_mount_level_data", request =>
                PlayerRecord.Answer(new Dictionary<string, object> { { "status", "SUCCESS" }, { "mount_level_data", PlayerRecord.Of(Backend.PlayerId)["mount_level_data"] } }));
            Backend.Handle("LogEventRequest", "mountLevelUp_test", LevelUp);
            Backend.Handle("LogEventRequest", "battle_consumable_equip", request =>
            {
                var loadout = (Dictionary<string, object>)GSJson.From(request.GetString("loadout"));
                foreach (Dictionary<string, object> holder in (List<object>)loadout["data"])
                {
                    var id = PlayerRecord.Long(holder, "itemIndexId");
                    var consumable = ((List<object>)PlayerRecord.Dict(PlayerRecord.Meta, "battleConsumableTable")["data"]).Cast<Dictionary<string, object>>().First(c => PlayerRecord.Long(c, "id") == id);
                    var inventory = (List<object>)PlayerRecord.Container((string)holder["containerId"])["inventory"];
                    inventory.RemoveAll(i => PlayerRecord.Long((Dictionary<string, object>)i, "invType") == 0);
                    inventory.Add(new Dictionary<string, object> { { "indexId", id }, { "itemId", consumable["itemId"] }, { "invType", 0L }, { "value", 0L }, { "slotIndex", 0L } });
                }
                return PlayerRecord.Answer(new Dictionary<string, object> { { "status", "SUCCESS" } });
            });
        }

        static int At(Dictionary<string, object> table, string key, long level)
        {
            var list = (List<object>)table[key];
            return Convert.ToInt32(list[(int)Math.Min(level, list.Count - 1)]);
        }

        /// <summary>The mount reaches its next level when its XP reaches that level's total and the player has the gold of its rarity's cost; the gold is taken and its hp and damage grow by the level factor.</summary>
        static GSData LevelUp(GSData request)
        {
            var name = request.GetString("mount");
            var mount = PlayerRecord.Dict(PlayerRecord.Dict(PlayerRecord.Bundle, "mounts"), name);
            var meta = PlayerRecord.Meta;
            var table = PlayerRecord.Dict(meta, "mount_level_info");
            var level = PlayerRecord.Long(mount, "level");
            if (level >= ((List<object>)table["cards_to_level_up"]).Count) return Backend.Error("mount", "MAX_LEVEL");
            if (PlayerRecord.Long(mount, "xp") < At(table, "total_xp_at_level", level + 1)) return Backend.Error("mount", "NOT_ENOUGH_XP");
            var cost = At(table, "gold_to_level_up_" + ((string)mount["rarityType"]).Replace("rarity_", ""), level);
            var gold = PlayerRecord.Long(PlayerRecord.Wallet, "gold");
            if (gold < cost) return Backend.Error("gold", "NOT_ENOUGH_GOLD");

            PlayerRecord.Wallet["gold"] = gold - cost;
            mount["level"] = level + 1;
            var data = PlayerRecord.MountLevelData(name);
            var factor = Convert.ToDouble(PlayerRecord.Dict(meta, "mountModule")["levelFactor"]);
            foreach (var stat in new[] { "hp", "damage" })
                data[stat] = Math.Round(Convert.ToDouble(data[stat], CultureInfo.InvariantCulture) * factor).ToString(CultureInfo.InvariantCulture);
            PlayerRecord.PushWallet();
            return PlayerRecord.Answer(new Dictionary<string, object> { { "status", "SUCCESS" }, { "gold_balance", gold - cost }, { "mount_info", mount }, { "mount_level_info", data } });
        }
    }
}
