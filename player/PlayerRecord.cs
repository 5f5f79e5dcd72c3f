// The server's record of each player, by player id (one per device): the bundle (backend/retrieve_player_bundle.json) and the mounts' level data (backend/retrieve_mount_level_data.json) as they stand, made at the player's first login, and the bulletin posts it has claimed; the server's handlers read and change it and push the changes to the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Core;
using GameSparksStandIn;

namespace Player
{
    public static class PlayerRecord
    {
        static readonly Dictionary<string, Dictionary<string, object>> records = new Dictionary<string, Dictionary<string, object>>();

        public static void Clear() { records.Clear(); }

        /// <summary>The player's record: "bundle" (wallet, prestige, mounts, chests, inventory, name), "mount_level_data" and "claimed_posts" (the bulletin posts whose reward it has had).</summary>
        public static Dictionary<string, object> Of(string playerId)
        {
            Dictionary<string, object> record;
            if (records.TryGetValue(playerId, out record)) return record;
            var bundle = Dict(Read("retrieve_player_bundle"), "bundle");
            bundle["_id"] = playerId;
            ChestBackend.WithBundle(bundle);
            return records[playerId] = new Dictionary<string, object> { { "bundle", bundle }, { "mount_level_data", Read("retrieve_mount_level_data")["mount_level_data"] }, { "claimed_posts", new HashSet<string>() } };
        }

        /// <summary>The bundle of the session's player.</summary>
        public static Dictionary<string, object> Bundle { get { return Dict(Of(Backend.PlayerId), "bundle"); } }

        public static Dictionary<string, object> Wallet { get { return Dict(Bundle, "wallet"); } }

        public static Dictionary<string, object> Read(string name)
        {
            return (Dictionary<string, object>)GSJson.From(File.ReadAllText(Path.Combine(BackendData.Folder, name + ".json")));
        }

        public static Dictionary<string, object> Dict(Dictionary<string, object> parent, string key) { return (Dictionary<string, object>)parent[key]; }

        public static long Long(Dictionary<string, object> parent, string key) { return Convert.ToInt64(parent[key]); }

        public static Dictionary<string, object> Meta { get { return Dict(Read("retrieve_meta_data"), "meta_data"); } }

        /// <summary>A script's answer: its fields and the versions every answer carries (the client version the one validateClientVersion answers).</summary>
        public static GSData Answer(Dictionary<string, object> fields)
        {
            fields["meta_version"] = "1.0.0";
            fields["client_version"] = Read("validateClientVersion")["client_version"];
            return new GSData(fields);
        }

        public static void PushWallet()
        {
            Backend.SendScriptMessage("data_update_currencywallet", new GSData(Wallet));
        }

        public static Dictionary<string, object> MountLevelData(string mount)
        {
            return ((List<object>)Of(Backend.PlayerId)["mount_level_data"]).Cast<Dictionary<string, object>>().First(m => (string)m["name"] == mount);
        }

        public static void PushMount(string mount)
        {
            var update = new Dictionary<string, object> { { "mountData", Dict(Dict(Bundle, "mounts"), mount) }, { "mountLevelData", MountLevelData(mount) } };
            Backend.SendScriptMessage("data_update_infoandlevelinfo", new GSData(update));
        }

        public static Dictionary<string, object> Container(string id)
        {
            var containers = (List<object>)Dict(Bundle, "inventoryModule")["containers"];
            var container = containers.Cast<Dictionary<string, object>>().FirstOrDefault(c => (string)c["containerId"] == id);
            if (container != null) return container;
            container = new Dictionary<string, object> { { "containerId", id }, { "containerGroup", "mounts" }, { "inventory", new List<object>() } };
            containers.Add(container);
            return container;
        }

        /// <summary>The consumable of the meta data's consumable table with that item id.</summary>
        public static Dictionary<string, object> Consumable(string itemId)
        {
            return ((List<object>)Dict(Meta, "battleConsumableTable")["data"]).Cast<Dictionary<string, object>>().First(c => (string)c["itemId"] == itemId);
        }

        /// <summary>Adds a chest's or a purchase's rewards to the record (currency to the wallet, mount XP to the mount, potions to the consumables) and pushes what changed.</summary>
        public static void AddRewards(List<object> rewards)
        {
            foreach (Dictionary<string, object> reward in rewards)
            {
                var id = (string)reward["itemId"];
                var amount = Long(reward, "amount");
                switch ((string)reward["category"])
                {
                    case "Currency":
                        Wallet[id.ToLower()] = Long(Wallet, id.ToLower()) + amount;
                        break;
                    case "MountXP":
                        var mount = Dict(Dict(Bundle, "mounts"), id);
                        mount["xp"] = Long(mount, "xp") + amount;
                        PushMount(id);
                        break;
                    case "ConsumableBattleItem":
                        var container = Container("battle_consumables");
                        var inventory = (List<object>)container["inventory"];
                        var item = inventory.Cast<Dictionary<string, object>>().FirstOrDefault(i => (string)i["itemId"] == id);
                        if (item == null) inventory.Add(item = new Dictionary<string, object> { { "indexId", Consumable(id)["id"] }, { "itemId", id }, { "invType", 0L }, { "value", 0L }, { "slotIndex", 0L } });
                        item["value"] = Long(item, "value") + amount;
                        Backend.SendScriptMessage("data_update_battle_consumable", new GSData(container));
                        break;
                }
            }
            PushWallet();
        }
    }
}
