using System.Collections.Generic;

using UnityEngine;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Prirofen.Gamesparks.Modules.Auth;
using Prirofen.Gamesparks.Modules.Inventory;
using GA.Db;


namespace GA.Modules.Mount
{
    /// <summary>
    /// Mount level configuration. levelFactor is the per-level multiplier applied by
    /// compoundScaling.
    /// </summary>
    [System.Serializable]
    public class MountConfigData
    {
        /// <summary>
        /// Version.
        /// </summary>
        [SerializeField]
        public double version;

        /// <summary>
        /// The max level.
        /// </summary>
        [SerializeField]
        public int maxLevel;

        /// <summary>
        /// The level factor.
        /// </summary>
        [SerializeField]
        public double levelFactor;

        /// <summary>
        /// The start mounts.
        /// </summary>
        [SerializeField]
        public List<StartingMountData> startMounts;

        /// <summary>
        /// The total xp at level.
        /// </summary>
        [SerializeField]
        public List<int> TotalXpAtLevel;

        /// <summary>
        /// The gold to level up.
        /// </summary>
        [SerializeField]
        public List<int> GoldToLevelUp;

        /// <summary>
        /// The cards to level up.
        /// </summary>
        [SerializeField]
        public List<int> CardsToLevelUp;

        /// <summary>
        /// The total gold needed.
        /// </summary>
        [SerializeField]
        public List<int> TotalGoldNeeded;

        /// <summary>
        /// The mount data update.
        /// </summary>
        [SerializeField]
        public List<string> MountDataUpdate;

        /// <summary>
        /// The skill data update.
        /// </summary>
        [SerializeField]
        public List<string> SkillDataUpdate;
    }

    //data for new player profile
    [System.Serializable]
    public class StartingMountData
    {
        /// <summary>
        /// The identifier.
        /// </summary>
        [SerializeField]
        public string id;

        /// <summary>
        /// The level.
        /// </summary>
        [SerializeField]
        public int level;

        /// <summary>
        /// The xp.
        /// </summary>
        [SerializeField]
        public int xp;
    }

    public class MountModule : MonoBase
    {
		/// <summary>
		/// The update data delegate.
		/// </summary>
		private static System.Action<EventInfo> UpdateDelegate;

        protected override void Start()
        {
            base.Start();
            AddListener("data_update_infoandlevelinfo", MountInfoUpdate);
        }


		/// <summary>
		/// Mounts the info update.
		/// </summary>
		/// <param name="info">Info.</param>
		public static void MountInfoUpdate(EventInfo info)
        {
			// The payload is a JSON string in the first argument. Both PlayerCloud setters run
			// before UPDATE_ITEM is posted, so listeners read the new data.
			string json = info.Get<string> (0);

			UpdateDataObject dataObect = JsonUtility.FromJson<UpdateDataObject>(json);
            PlayerCloud.SetMountItem(dataObect.mountData);
            PlayerCloud.SetMountLevelItem(dataObect.mountLevelData);

            Notification.Post("UPDATE_ITEM", dataObect.mountData);
		}
        [System.Serializable]
        private class UpdateDataObject
        {
            public MountItem mountData;
            public MountLevelData mountLevelData;
        }

        /// <summary>
        /// Gets the mount equiped items.
        /// </summary>
        /// <returns>The mount equiped items.</returns>
        /// <param name="mountId">Mount identifier.</param>
        public static List<InventoryItem> GetMountEquipedItems(int mountId, int[] typeFilter=null)
        {
            // An id with no matching MountType name turns into its number as a string.
            var id = ((MountType)mountId).ToString();


            // A null filter becomes a one-element array holding 0.
            if (typeFilter == null)
                typeFilter = new int[1];

            var items = PlayerCloud.Inventory.GetItems(new string[] { id }, typeFilter, -1);

            return items;
        }






        /// <summary>
        /// Level up MountMaxHP
        /// </summary>
        /// <returns>The up mount max H.</returns>
        /// <param name="level">Level.</param>
        /// <param name="mountId">Mount identifier.</param>
        public static int LevelUpMountMaxHP(int level, int mountId)
        {
            int newMaxHP = 0;

            MountData mData = MetaCloud.getMountByID(mountId);
            float MaxHp = mData.hp;

            // The base hp is truncated to int before scaling, and the result is truncated again.
            // hp 100, factor 1.1 and level 2 give 121.
            newMaxHP = (int)MaxHp;
            newMaxHP = (int)compoundScaling(newMaxHP, MetaCloud.GetMountModuleInfo().levelFactor, level);

            return newMaxHP;


        }

        /// <summary>
        /// Returns statValue times scalingFactor to the power of level. 100, 1.1 and 3 give about
        /// 133.1. A level of 0 or less returns statValue unchanged.
        /// </summary>
        public static double compoundScaling(double statValue, double scalingFactor, int level)
        {
            double newValue = statValue;

            for (int i = 0; i < level; i++)
            {//loop through the level number of times
             //multiply the statValue by used growth rate factor
                newValue = newValue * scalingFactor;
            }

            return newValue;
        }

        public static double mountStatLevelGrowth(double statValue, double scalingFactor)
        {
            double levelUpDifference = 0.0;
            // The increase from one level step. 100 and 1.1 give about 10.
            levelUpDifference = statValue * (scalingFactor - 1);
            
            return levelUpDifference;
        }


    }
}
