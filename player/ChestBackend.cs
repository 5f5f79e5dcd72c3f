// The server's chests on the player's record: a chest unlocked now (the locked battle or fan-mail chest of the request's tier at its index) opens after its tier's hours; a chest opened (when ready, or paid with gems) leaves its slot and gives its tier's rewards (backend/chests/rewards.json); a running chest on the bundle file opens two hours after the first login.
using System;
using System.Collections.Generic;
using System.Linq;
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
            Backend.Handle("LogEventRequest", "unlockChest", request =>
            {
                var index = request.GetInt("index").Value;
                var tier = request.GetString("chestTier");
                var type = new[] { "battleChest", "fanMail" }.First(t => index < ((List<object>)PlayerRecord.Bundle[t]).Count
                    && (string)Chest(t, index)["chestTier"] == tier && PlayerRecord.Long(Chest(t, index), "openDateTime") == -1);
                var chest = Chest(type, index);
                chest["openDateTime"] = Now + Hours[tier] * 3600000L;
                PushChests(type);
                return PlayerRecord.Answer(new Dictionary<string, object> { { "success", true }, { "openDateTime", chest["openDateTime"] } });
            });
            Backend.Handle("LogEventRequest", "payToOpenChest", request =>
            {
                var type = request.GetString("chestType");
                var index = request.GetInt("index").Value;
                var price = Price(Chest(type, index));
                var gems = PlayerRecord.Long(PlayerRecord.Wallet, "gems");
                if (gems < price) return PlayerRecord.Answer(new Dictionary<string, object> { { "status", "NOT_ENOUGH_GEMS" }, { "gem_balance", gems } });
                PlayerRecord.Wallet["gems"] = gems - price;
                var rewards = Open(type, index);
                return PlayerRecord.Answer(new Dictionary<string, object> { { "status", "success" }, { "gem_balance", gems - price }, { "rewards", rewards } });
            });
            Backend.Handle("LogEventRequest", "open_chest", request =>
            {
                var type = request.GetString("chestType");
                var index = request.GetInt("index").Value;
                var opens = PlayerRecord.Long(Chest(type, index), "openDateTime");
                if (type == "battleChest" && (opens == -1 || opens > Now)) return Backend.Error("open_chest", "CHEST_NOT_READY");
                return PlayerRecord.Answer(new Dictionary<string, object> { { "rewards", Open(type, index) } });
            });
        }

        static Dictionary<string, object> Chest(string type, int index)
        {
            return (Dictionary<string, object>)((List<object>)PlayerRecord.Bundle[type])[index];
        }

        /// <summary>The gems to open a chest now, as BattleChest shows them: a running chest one gem for each 15 minutes left, a locked one its hours times 4.</summary>
        public static long Price(Dictionary<string, object> chest)
        {
            var opens = PlayerRecord.Long(chest, "openDateTime");
            if (opens == -1) return Hours[(string)chest["chestTier"]] * 4;
            return Math.Max(0L, (long)Math.Ceiling((opens - Now) / 60000d / 15));
        }

        /// <summary>Takes the chest from its slot (a battle chest leaves an empty slot, a fan-mail chest leaves the list and restarts the free chest clock) and adds its tier's rewards.</summary>
        static List<object> Open(string type, int index)
        {
            var chests = (List<object>)PlayerRecord.Bundle[type];
            var tier = (string)Chest(type, index)["chestTier"];
            if (type == "fanMail")
            {
                chests.RemoveAt(index);
                PlayerRecord.Bundle["lastFanMail"] = Now;
            }
            else chests[index] = new Dictionary<string, object> { { "id", -1L }, { "createdAt", 1L }, { "isOpened", true }, { "chestTier", "empty" }, { "openDateTime", -1L }, { "dropCount", 0L }, { "chestDivision", 0L }, { "timesAdvanced", 0L } };
            PushChests(type);
            var rewards = Rewards(tier);
            PlayerRecord.AddRewards(rewards);
            return rewards;
        }

        public static List<object> Rewards(string tier)
        {
            return (List<object>)PlayerRecord.Read("chests/rewards")[tier];
        }

        /// <summary>The chest group as the record holds it: the fan-mail chests with the last free chest's time, or the battle chests.</summary>
        public static void PushChests(string type)
        {
            var group = new Dictionary<string, object> { { "chestGroup", type }, { "chests", PlayerRecord.Bundle[type] } };
            if (type == "fanMail") group["lastFreeChestTimeUTC"] = PlayerRecord.Bundle["lastFanMail"];
            Backend.SendScriptMessage(type == "fanMail" ? "UPDATE_FREE_CHESTS" : "CHESTGROUP_UPDATE", new GSData(group));
        }

        /// <summary>At the first login: chest times still to come on the bundle file start two hours from now.</summary>
        public static void WithBundle(Dictionary<string, object> bundle)
        {
            foreach (Dictionary<string, object> chest in (List<object>)bundle["battleChest"])
            {
                if (Convert.ToInt64(chest["openDateTime"]) > Now) chest["openDateTime"] = Now + 2 * 3600000L;
            }
        }
    }
}
