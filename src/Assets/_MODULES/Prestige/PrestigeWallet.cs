/*
 * Keeps the player's prestige amounts per prestige type. Each "data_update_prestigewallet" event
 * parses its JSON into a static dictionary and then calls updateCallback if one is set.
 * GetPrestigeItem reads from that dictionary and returns null for an unknown type.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using Prirofen.Gamesparks.Modules.Market;
using System.Linq;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

namespace GA.Modules.Prestige
{
    public class PrestigeType
    {
        public const string FREE_FOR_ALL = "free_for_all";
    }

    [System.Serializable]
    public class PrestigeItem
    {
        public int prestige;//current allLifetime prestige amount
        public int difference;//change amount (lifetime updates from root)
        public int highestValue;

        /// <summary>
        /// Amount before the latest change. Example: prestige 120 with difference 20 gives 100.
        /// </summary>
        public int LastAmount { get { return prestige - difference; } }
    }

    public class PrestigeWalletModule : MonoBase
    {
        public delegate void PrestigeUpdate();
        public static PrestigeUpdate updateCallback = null;

        [System.Serializable]
        public class WalletContainer
        {
            public string version;
            public Dictionary<string, PrestigeItem> list;
        }

        private WalletContainer prestigeWallet;

        /// <summary>
        /// Shared across all instances and null until the first update arrives. GetPrestigeItem
        /// dereferences it, so an update must come in before any lookup.
        /// </summary>
        private static Dictionary<string, PrestigeItem> walletItems;

        protected override void Start()
        {
            base.Start();
            AddListener("data_update_prestigewallet", DataUpdate);
        }

        private void DataUpdate(EventInfo info)
        {
            string response = info.Get<string>(0);

			// Each update replaces the whole dictionary instead of merging into it.
			walletItems = LitJson.JsonMapper.ToObject<Dictionary<string,PrestigeItem>> (response);

            if (updateCallback != null)
                updateCallback();
        }

        public static PrestigeItem GetPrestigeItem(string type)
        {
            if (walletItems.ContainsKey(type))
                return walletItems[type];

            return null;
        }
    }
}
