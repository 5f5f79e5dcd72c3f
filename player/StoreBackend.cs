// The server's store: the listing (backend/store/basic.json) pushed as data_update_store with the player's bundle and on store_retrieve_listing, its next_update and its deals' end dates set from the server's clock; purchases paid in the item's own currency (currency_type: Gems, Gold, AdsTicket) against the wallet of the player's record, a potion giving the consumable it names (item_type), a chest its tier's rewards; the Google Play receipt check adds the bundle's gems.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Core;
using GameSparksStandIn;

namespace Player
{
    public static class StoreBackend
    {
        static Dictionary<string, object> wallet { get { return PlayerRecord.Wallet; } }

        static string Listing { get { return File.ReadAllText(Path.Combine(BackendData.Folder, "store", "basic.json")); } }

        public static void Hand()
        {
            Backend.Handle("LogEventRequest", "store_retrieve_listing", request =>
            {
                PushListing();
                return new GSData(new Dictionary<string, object> { { "status", "SUCCESS" } });
            });
            Backend.Handle("LogEventRequest", "store_purchase_item", Purchase);
            Backend.Handle("GooglePlayBuyGoodsRequest", null, GooglePurchase);
        }

        /// <summary>With the bundle: the store listing.</summary>
        public static void PushWithBundle(Dictionary<string, object> bundle)
        {
            PushListing();
        }

        /// <summary>The listing as the server's clock makes it: next_update one update_period (ms) from now; a deal's date_range ends at the end of its period (ms, counted from the epoch).</summary>
        static void PushListing()
        {
            var listing = (Dictionary<string, object>)GSJson.From(Listing);
            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            listing["next_update"] = now + PlayerRecord.Long(listing, "update_period");
            foreach (Dictionary<string, object> item in (List<object>)listing["items"])
            {
                if (!item.ContainsKey("date_range")) continue;
                var range = PlayerRecord.Dict(item, "date_range");
                range["endDate"] = (now / PlayerRecord.Long(range, "period") + 1) * PlayerRecord.Long(range, "period");
            }
            Backend.SendScriptMessage("data_update_store", new GSData(listing));
        }

        static Dictionary<string, object> Item(string id)
        {
            var items = (List<object>)((Dictionary<string, object>)GSJson.From(Listing))["items"];
            return items.Cast<Dictionary<string, object>>().FirstOrDefault(i => (string)i["id"] == id);
        }

        /// <summary>The wallet's balance of a currency (its key the currency type in lower case); none held is 0.</summary>
        static long Balance(string key) { object value; return wallet.TryGetValue(key, out value) ? Convert.ToInt64(value) : 0; }

        /// <summary>A purchase paid in the item's own currency (gems, gold, ads tickets): gold packs add gold (the answer's purchased_value is the new gold balance), potions and chests add their rewards.</summary>
        static GSData Purchase(GSData request)
        {
            var item = Item(request.GetString("item_id"));
            if (item == null) return Answer("ITEM_NOT_AVAILABLE", 0, 0);
            long cost = Convert.ToInt64(item["cost"]);
            var currency = ((string)item["currency_type"]).ToLower();
            if (Balance(currency) < cost) return Answer("NOT_ENOUGH_" + currency.ToUpper(), Balance(currency), 0);
            wallet[currency] = Balance(currency) - cost;
            long value = Convert.ToInt64(item["value"]);
            if ((string)item["category"] == "gold") wallet["gold"] = Balance("gold") + value;
            var rewards = Rewards(item);
            PlayerRecord.AddRewards(rewards);
            return Answer("SUCCESS", Balance(currency), (string)item["category"] == "gold" ? Balance("gold") : value, rewards);
        }

        /// <summary>What a bought potion or chest holds: the consumable the potion names; the chest tier's rewards.</summary>
        static List<object> Rewards(Dictionary<string, object> item)
        {
            switch ((string)item["category"])
            {
                case "potion": return new List<object> { Reward("ConsumableBattleItem", (string)item["item_type"], Convert.ToInt64(item["value"])) };
                case "chest":
                case "overflow_chest": return ChestBackend.Rewards((string)item["image"]);
                default: return new List<object>();
            }
        }

        static Dictionary<string, object> Reward(string category, string itemId, long amount)
        {
            return new Dictionary<string, object> { { "category", category }, { "itemId", itemId }, { "amount", amount }, { "dropCount", amount }, { "image", itemId } };
        }

        static GSData Answer(string status, long balance, long value, List<object> rewards = null)
        {
            return new GSData(new Dictionary<string, object>
            {
                { "status", status },
                { "result", new Dictionary<string, object> { { "currency_balance", balance }, { "purchased_value", value } } },
                { "rewards", rewards ?? new List<object>() }
            });
        }

        /// <summary>The Google Play receipt check: the signed purchase names the product, whose gems go to the wallet.</summary>
        static GSData GooglePurchase(GSData request)
        {
            var signed = (Dictionary<string, object>)GSJson.From(request.GetString("signedData"));
            var item = Item((string)signed["productId"]);
            if (item == null || string.IsNullOrEmpty(request.GetString("signature"))) return new GSData(new Dictionary<string, object> { { "status", "FAILED_PURCHASE" }, { "gem_balance", Balance("gems") } });
            wallet["gems"] = Balance("gems") + Convert.ToInt64(item["value"]);
            PlayerRecord.PushWallet();
            return PlayerRecord.Answer(new Dictionary<string, object> { { "status", "SUCCESS" }, { "gem_balance", Balance("gems") } });
        }
    }
}
