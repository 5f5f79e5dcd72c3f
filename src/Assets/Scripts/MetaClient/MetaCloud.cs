/*
 * Serves game configuration held in one static GSData object, gs_mdo, to the rest of the client.
 * ImportMetaData has to run first. The GSData overload caches the JSON in PlayerPrefs, stores it,
 * then passes the mount, skill, skill-item, buff, arena and arena-by-division lists to their table
 * importers. After that, each getter reads gs_mdo afresh, scans or indexes one named list, and
 * either returns a raw value or deserializes one entry with JsonUtility; a miss returns null, -1
 * or a sentinel string. Two results are held in static fields: MatchInfo, filled on first read,
 * and chestTierInfo, refreshed from a GameSparks event only when the player's division changes.
 */
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;
using GA.Modules.Mount;

namespace GA
{
	/// <summary>
	/// Static-only access point. Any read of gs_mdo before metadata is imported throws
	/// NullReferenceException, except in getConsumableModel and GetFreeChestInterval, which test
	/// gs_mdo for null first.
	/// </summary>
	public class MetaCloud
	{
		// TABLE KEYS
		public const string DICTKEY_META_PRESTIGERANK_TABLE = "prestige_table";
		public const string DICTKEY_META_PRESTIGENAME_TABLE = "prestigename_table";
		public const string DICTKEY_META_PRESTIGEGOLDMIN_TABLE = "prestige_gold_min_table";
		public const string DICTKEY_META_PRESTIGEGOLDMAX_TABLE = "prestige_gold_max_table";
		public const string DICTKEY_META_PRESTIGEARENA_TABLE = "prestige_arena_table";
		public const string DICTKEY_META_PRESTIGEPOTION_TABLE = "prestige_potion_table";
		public const string DICTKEY_META_PRESTIGEMOUNT_TABLE = "prestige_mount_table";
		public const string DICTKEY_META_PRESTIGE_MAX = "prestige_max";
		public const string DICTKEY_META_FREE_CHEST_INTERVAL = "free_chest_interval";
		public const string DICTKEY_META_COLLECTABLERARITY_TABLE = "collectable_rarity";
		public const string DICTKEY_META_MOUNTLEVELINFO_TABLE = "mount_level_info";
		public const string DICTKEY_META_DROPWEAPON_TABLE = "dropWeapon";
		public const string DICTKEY_META_BUFFS_TABLE = "buffs";
		public const string DICTKEY_META_BUFFS_INSTANCES_TABLE = "buffs_instances";
		public const string DICTKEY_META_DEFAULT_CHEST_TIME = "chestDefaultTime";
		
		public const string DICTKEY_META_LEAGUE_MODULE = "leagueModule";

        public const string DICTKEY_META_MOUNT_MODULE = "mountModule";

        public const string DICTKEY_META_CONSUMABLEBATTLEITEMS_TABLE = "battleConsumableTable";

		// Mount Prestige Level
		public const string DICTKEY_META_MOUNT_CARDSTOLEVELUP = "cards_to_level_up";
		/// <summary>
		/// Like the key above, this and the following keys name int lists inside the
		/// mount_level_info object and are read only through GetMountLevelInfo.
		/// </summary>
		public const string DICTKEY_META_MOUNT_TOTALXPATLEVEL = "total_xp_at_level";
		public const string DICTKEY_META_MOUNT_GOLDTOLEVELUPCOMMON = "gold_to_level_up_common";
		public const string DICTKEY_META_MOUNT_GOLDTOLEVELUPRARE = "gold_to_level_up_rare";
		public const string DICTKEY_META_MOUNT_GOLDTOLEVELUPMYTHIC = "gold_to_level_up_mythic";
		public const string DICTKEY_META_MOUNT_TOTALGOLDNEEDED = "total_gold_needed";
		
		/// <summary>
		/// Last chest tier data received from the server; it stays null until UpdateChestTier runs,
		/// and its lastDivision decides whether another request is needed.
		/// </summary>
		public static ChestTierInfo chestTierInfo;
		
		public static MetaDataObject mdo;
		/// <summary>
		/// Root of all imported metadata. Every lookup below reads from it, so replacing it through
		/// ImportMetaData changes all later results except an already cached MatchInfo.
		/// </summary>
		public static GSData gs_mdo = null;

        public const string DICTKEY_META_MATCHMAKING_INFO = "matchmakingInfo";

        public const string DICTKEY_META_MOUNT_TABLE = "mount_table";
        public const string DICTKEY_META_SKILL_TABLE = "mountskills_table";
        public const string DICTKEY_META_SKILLITEMS_TABLE = "skillitems_table";
        public const string DICTKEY_META_ARENA_TABLE = "arena_table";
        public const string DICTKEY_META_ARENA_BY_DIVISION_TABLE = "arena_by_division_table";

        /// <summary>
        /// Filled lazily by MatchInfo and never cleared in this class, so re-importing metadata
        /// does not refresh it.
        /// </summary>
        private static MatchmakingInfo _matchinfo;

        public MetaCloud()
        {
        }

		// Meta Cloud Data and Imports
		public static void ImportMetaData(string json) // THIS IS NOT UPDATED
		{
			// Only replaces gs_mdo; unlike the GSData overload, it neither writes the PlayerPrefs
			// cache nor runs the table importers.
			gs_mdo = CloudTools.GetGSData(json);
		}

		// Meta Cloud Data and Imports
		public static void ImportMetaData(GSData data) // Updated
        {
			Debug.Log("Called ImportMetaData");


			// The raw JSON is cached under gs_meta_cache before anything else, so the cache is
			// written even if an importer below throws.
			PlayerPrefs.SetString("gs_meta_cache", data.JSON); //cache 

			gs_mdo = data;

            // gs_mdo must already be assigned here, because each importer reads its list from it.
            ImportMountsTable();
            ImportSkillsTable();
            ImportSkillItemsTable();
            ImportBuffData();
            ImportArenaTable();
            ImportArenaByDivisionTable();
		}

        public static MountConfigData GetMountModuleInfo() {
            // GetGSData yields null for an absent key, so a missing module returns null; when
            // present, the whole module is parsed again on every call.
            GSData module_game_config = gs_mdo.GetGSData(DICTKEY_META_MOUNT_MODULE);
            if (module_game_config == null)
            {
                Debug.Log("mount module not found");
                return null;
            }

            MountConfigData mConfig = JsonUtility.FromJson<MountConfigData>(module_game_config.JSON);
            return mConfig;
        }

        public static ConsumableBattleModel getConsumableModel()
        {   // retrieving consumable table from GS
            // Starts from an empty JSON object, so missing metadata or a missing table still
            // yields a model with default field values rather than null.
            string jsonstring = "{ }";
            if(gs_mdo != null && gs_mdo.ContainsKey(DICTKEY_META_CONSUMABLEBATTLEITEMS_TABLE))
            {
                jsonstring = gs_mdo.GetGSData(DICTKEY_META_CONSUMABLEBATTLEITEMS_TABLE).JSON;
            }
            return JsonUtility.FromJson<ConsumableBattleModel>(jsonstring);
        }

    	public static int GetMaxPrestige(){
			// .Value throws InvalidOperationException when prestige_max is absent from the
			// metadata.
			return gs_mdo.GetInt(DICTKEY_META_PRESTIGE_MAX).Value;
		}

		public static long GetFreeChestInterval(){
			// Zero is returned both when metadata is not loaded yet and when the key is missing.
			if (gs_mdo == null)
				return 0;

			if (gs_mdo.ContainsKey(DICTKEY_META_FREE_CHEST_INTERVAL))
			{
				return gs_mdo.GetLong(DICTKEY_META_FREE_CHEST_INTERVAL).Value;
			}
			return 0;
		}
		
		public static int GetPrestigeRank(string prestigeType, int amount){
			// Returns the index of the first threshold strictly greater than amount. Example with
			// table [100, 300, 600]: amount 99 gives 0; amount 100 or 250 gives 1; amount 600 or
			// more finds no larger entry and falls through to Count, which is 3.
			List<int> prestigeTable = gs_mdo.GetIntList(DICTKEY_META_PRESTIGERANK_TABLE);
			if (prestigeTable == null)
			{
				Debug.LogError("Prestige Table Rank numbers are missing from the cloud information)");
				return 0;
			}
			
			for (int i=0;i<prestigeTable.Count;i++){
				if (prestigeTable[i] > amount)
					return i;
			}
			
			return prestigeTable.Count; // If over cap, Ultimate Division
		}
		
		public static string GetPrestigeRankArena(int rank){ // Returns the Arena LEVEL where this Division would open (Level gating)
			// rank indexes the list directly, so a rank outside 0..Count-1 throws
			// ArgumentOutOfRangeException; only a missing table gives NA.
			List<string> prestigeArenaTable = gs_mdo.GetStringList(DICTKEY_META_PRESTIGEARENA_TABLE);
			if (prestigeArenaTable == null)
				return "NA";
		
			return prestigeArenaTable[rank];		
		}
		
		public static int GetMaxDivision(){ // Returns the total amount of Divisions
			// Equals the index GetPrestigeRank returns for amounts at or above the last threshold,
			// the top division.
			List<int> prestigeTable = gs_mdo.GetIntList(DICTKEY_META_PRESTIGERANK_TABLE);
			if (prestigeTable == null)
			{
				Debug.LogError("Prestige Table Rank numbers are missing from the cloud information)");
				return 0;
			}
			
			return prestigeTable.Count; // Ultimate Division Index		
		}

		public static int GetNextDivision(int currentDivision){
			List<int> prestigeTable = gs_mdo.GetIntList(DICTKEY_META_PRESTIGERANK_TABLE);
			if (prestigeTable == null)
			{
				Debug.LogError("Prestige Table Rank numbers are missing from the cloud information)");
				return 0;
			}
			// Clamps currentDivision into 0..Count without stepping it forward. Example with three
			// thresholds: 5 gives 3, -1 gives 0, and 2 stays 2.
			return Math.Max(0, Math.Min(currentDivision, prestigeTable.Count)); // Ultimate Division Index		
		}
		
		public static int GetPrestigeRankGoldMin(int rank){ // Returns the minimum amount of gold awarded in this division for victory battles
			// Same direct indexing rule as GetPrestigeRankArena; -1 signals only a missing table.
			// The max-gold lookup below follows the same pattern.
			List<int> prestigeGoldTable = gs_mdo.GetIntList(DICTKEY_META_PRESTIGEGOLDMIN_TABLE);
			if (prestigeGoldTable == null)
				return -1;
		
			return prestigeGoldTable[rank];		
		}
		
		public static int GetPrestigeRankGoldMax(int rank){ // Returns the maximum amount of gold awarded in this division for victory battles
			List<int> prestigeGoldTable = gs_mdo.GetIntList(DICTKEY_META_PRESTIGEGOLDMAX_TABLE);
			if (prestigeGoldTable == null)
				return -1;
		
			return prestigeGoldTable[rank];		
		}

		public static List<string> GetPrestigeRankBeastDrops(int rank){ // Returns a list of guaranteed mounts found in chests when playing in the given division
			// Each row of this list is an object, and the mounts string list of the row at index
			// rank is returned; the potion lookup below reads potions the same way.
			List<GSData> prestigeGuaranteedMounts = gs_mdo.GetGSDataList(DICTKEY_META_PRESTIGEMOUNT_TABLE);
			if (prestigeGuaranteedMounts == null)
				return null;
		
			return prestigeGuaranteedMounts[rank].GetStringList("mounts");
		}
		
		public static List<string> GetPrestigeRankPotionDrops(int rank){ // Returns a list of potions found in chests when playing in the given division
			List<GSData> prestigePotionDrops = gs_mdo.GetGSDataList(DICTKEY_META_PRESTIGEPOTION_TABLE);
			if (prestigePotionDrops == null)
				return null;
		
			return prestigePotionDrops[rank].GetStringList("potions");
		}

		public static string GetPrestigeRankName(int rank){ // Returns the name of the given Division
			List<string> prestigeNameTableTable = gs_mdo.GetStringList(DICTKEY_META_PRESTIGENAME_TABLE);
			if (prestigeNameTableTable == null)
				return "NA";
		
			return prestigeNameTableTable[rank];		
		}
		
		public static int GetPrestigeNextAmount(int rank){
			List<int> prestigeTable = gs_mdo.GetIntList(DICTKEY_META_PRESTIGERANK_TABLE);
			if (prestigeTable == null)
				return -1;
		
			// Past the end of the table, the cap comes from prestige_max instead. Example with
			// [100, 300, 600]: rank 1 gives 300, rank 3 or 7 gives prestige_max, and rank -2
			// clamps to index 0 and gives 100.
			if (rank >= prestigeTable.Count)
				return GetMaxPrestige();
		
			rank = Mathf.Clamp(rank,0,prestigeTable.Count-1);
			return prestigeTable[rank];
		}
		
		public static int GetPrestigeLastAmount(int rank){
			List<int> prestigeTable = gs_mdo.GetIntList(DICTKEY_META_PRESTIGERANK_TABLE);
			if (prestigeTable == null)
				return -1;
		
			// Ranks at or below zero have no lower threshold. Otherwise the previous rank's
			// threshold is fetched through GetPrestigeNextAmount. Example with [100, 300, 600]:
			// rank 2 gives 300, and rank 5 clamps index 4 down to 2 and gives 600 rather than
			// prestige_max.
			if (rank <= 0)
				return 0;
		
			rank = Mathf.Clamp(rank-1,0,prestigeTable.Count-1);
			return GetPrestigeNextAmount(rank);
		}

		public static string GetRarityID(string itemID){ // Search in meta cloud for a certain character and get it rarity value
			// Scans collectable_rarity for the first row whose id equals itemID. The two sentinel
			// strings tell a missing table apart from a missing item.
			List<GSData> itemsRarity = gs_mdo.GetGSDataList(DICTKEY_META_COLLECTABLERARITY_TABLE);
			if(itemsRarity == null){
				Debug.Log("Rarity table not found");
				return "INFO_NOT_FOUND";
			}
			
			for (int i = 0; i < itemsRarity.Count; i++) {
				if (itemsRarity [i].GetString ("id").Equals (itemID)) {
					return itemsRarity [i].GetString ("rarity");
				}
			}
			Debug.Log("Rarity item not found");
			return "ITEM_NOT_FOUND";
		}

		public static double GetDivisionID(string itemID){ // Search in meta cloud for a certain character and get its division value
			// Division is read as a double. -1 marks both a missing table and a missing item, and
			// a matching row without division throws on .Value.
			List<GSData> itemsDivision = gs_mdo.GetGSDataList(DICTKEY_META_COLLECTABLERARITY_TABLE);
			if(itemsDivision == null){
				Debug.Log("Rarity table not found");
				return -1;
			}
			
			for (int i = 0; i < itemsDivision.Count; i++) {
				if (itemsDivision [i].GetString ("id").Equals (itemID)) {
					return itemsDivision [i].GetDouble ("division").Value;
				}
			}
			Debug.Log("Division not found");
			return -1;
		}

        public static MatchmakingInfo MatchInfo {
            get {
                // Parsed only on first access. A missing matchmakingInfo key leaves log_matchInfo
                // null, which throws on .JSON.
                if (_matchinfo == null) {
                    GSData log_matchInfo = gs_mdo.GetGSData(DICTKEY_META_MATCHMAKING_INFO);
                    _matchinfo = JsonUtility.FromJson<MatchmakingInfo>(log_matchInfo.JSON);
                }
                return _matchinfo;

            }
        }

        public static int getMatchmakingInterval() {
            GSData log_matchInfo; 
            log_matchInfo = gs_mdo.GetGSData(DICTKEY_META_MATCHMAKING_INFO);

            MatchmakingInfo mInfo = JsonUtility.FromJson<MatchmakingInfo>(log_matchInfo.JSON);

            // extendingInterval is a string, so a non-integer value makes int.Parse throw
            // FormatException; unlike MatchInfo, this parses the JSON again on every call.
            return int.Parse(mInfo.extendingInterval);
        }

        public static MountData getMountByID(int id) {
            List<GSData> gConfigData = gs_mdo.GetGSDataList(DICTKEY_META_MOUNT_TABLE);
            if (gConfigData == null)
            {
                Debug.Log("Rarity table not found");
                return null;
            }

            for (int i = 0; i < gConfigData.Count; i++)
            {
                // GetInt returns null for a row without id, and null never equals id, so such rows
                // are skipped; the first matching row wins.
                int? mount_id = gConfigData[i].GetInt("id");
                if (mount_id == id)
                {
                    // JsonUtility fills only the MountData fields whose names match keys in the
                    // row; the others keep their defaults.
                    return JsonUtility.FromJson<MountData>(gConfigData[i].JSON);
                }
            }

            Debug.Log("Division not found");
            return null;
        }

        public static MountData getMountByName(string name)
        {
            List<GSData> gConfigData = gs_mdo.GetGSDataList(DICTKEY_META_MOUNT_TABLE);
            if (gConfigData == null)
            {
                Debug.Log("MetaCloud.GetMountByName: Rarity table not found " + name);
                return null;
            }

            for (int i = 0; i < gConfigData.Count; i++)
            {
                // Plain string equality is case-sensitive, and a row without name never matches a
                // non-null name.
                if (gConfigData[i].GetString("name") == name)
                {
                    return JsonUtility.FromJson<MountData>(gConfigData[i].JSON);
                }
            }

            Debug.Log("Division not found");
            return null;
        }

        public static SkillData getSkillByID(int id)
        {
            List<GSData> gConfigData = gs_mdo.GetGSDataList(DICTKEY_META_SKILL_TABLE);
            if (gConfigData == null)
            {
                Debug.Log("Rarity table not found");
                return null;
            }
            Debug.Log("list count is " + gConfigData.Count);

            for (int i = 0; i < gConfigData.Count; i++)
            {
                int? skill_id = gConfigData[i].GetInt("id");
                // Matched the same way as mounts: rows lacking id are skipped and the first match
                // is returned.
                if (skill_id == id)
                {
                    Debug.Log(gConfigData[i].JSON);
                    Debug.Log("id.ToString() was " + id.ToString());
                    return JsonUtility.FromJson<SkillData>(gConfigData[i].JSON);
                }
            }

            Debug.Log("Division not found");
            return null;
        }

        public static SkillItemData getSkillItemByID(int id)
        {
            List<GSData> gConfigData = gs_mdo.GetGSDataList(DICTKEY_META_SKILLITEMS_TABLE);
            if (gConfigData == null)
            {
                Debug.Log("Rarity table not found");
                return null;
            }
            Debug.Log("list count is " + gConfigData.Count);

            for (int i = 0; i < gConfigData.Count; i++)
            {
                int? skillitem_id = gConfigData[i].GetInt("id");
                if (skillitem_id == id)
                {
                    Debug.Log(gConfigData[i].JSON);
                    Debug.Log("id.ToString() was " + id.ToString());
                    return JsonUtility.FromJson<SkillItemData>(gConfigData[i].JSON);
                }
            }
            Debug.Log("Division not found");
            return null;
        }


        public static List<SkillItemData> getSkillItemList()
        {
            List<GSData> gConfigData = gs_mdo.GetGSDataList(DICTKEY_META_SKILLITEMS_TABLE);
            List<SkillItemData> result = new List<SkillItemData>();
            // A missing table returns null, while a present but empty table returns an empty list,
            // so callers can tell the two cases apart.
            if (gConfigData == null)
            {
                Debug.Log("Rarity table not found");
                return null;
            }
            Debug.Log("list count is " + gConfigData.Count);

            for (int i = 0; i < gConfigData.Count; i++)
            {
                // Every row is converted in table order, with no id filtering.
                result.Add(JsonUtility.FromJson<SkillItemData>(gConfigData[i].JSON));
            }
            return result;
        }

        public static LeagueType getLeagueModuleByType(string type) {
            GSData module_league = gs_mdo.GetGSData(DICTKEY_META_LEAGUE_MODULE);
            if (module_league == null)
            {
                Debug.Log("league module not found");
                return null;
            }

            // The whole league module is deserialized on every call, and the first league_type
            // entry whose type equals the argument is returned.
            LeagueModule league_module = JsonUtility.FromJson<LeagueModule>(module_league.JSON);

            for (int i = 0; i < league_module.league_type.Count; i++) {
                LeagueType league_match = league_module.league_type[i];
                if (league_match.type.Equals(type)) {
                    return league_match;
                }
            }

            Debug.Log("league module couldn't find type");
            return null;
        }

        public static DivisionRewards getLeagueRewardsByDiv(string divName)
        {
            GSData module_league = gs_mdo.GetGSData(DICTKEY_META_LEAGUE_MODULE);
            if (module_league == null)
            {
                Debug.Log("league module not found");
                return null;
            }

            LeagueModule league_module = JsonUtility.FromJson<LeagueModule>(module_league.JSON);

            // Division rewards are matched on divName in list order, and the first match wins.
            for (int i = 0; i < league_module.division_rewards.Count; i++)
            {
                DivisionRewards league_match = league_module.division_rewards[i];
                if (league_match.divName.Equals(divName))
                {
                    return league_match;
                }
            }

            Debug.Log("league module couldn't find type");
            return null;
        }

        public static int getDropWeaponDurationByID (int id) {
            List<GSData> gConfigData = gs_mdo.GetGSDataList (DICTKEY_META_DROPWEAPON_TABLE); 
            if(gConfigData == null){
                Debug.Log ("Rarity table not found");
                return -1;
            }
            Debug.Log ("list count is " + gConfigData.Count);
            for (int i = 0; i < gConfigData.Count; i++) {
                Debug.Log (gConfigData [i].JSON);
                Debug.Log ("id.ToString() was " + id.ToString ());
                int? drop_id = gConfigData [i].GetInt ("id");
                if (drop_id == id) {
                    // life_duration is read as text and converted: Convert.ToInt32 turns a null
                    // string into 0 and throws FormatException on non-numeric text.
                    return Convert.ToInt32(gConfigData [i].GetString ("life_duration"));
                }
            }
            Debug.Log("Division not found");
            return -1;
        }

        public static int getDropWeaponRadiusByID (int id) {
            List<GSData> gConfigData = gs_mdo.GetGSDataList (DICTKEY_META_DROPWEAPON_TABLE); 
            if(gConfigData == null){
                
                return -1;
            }
            for (int i = 0; i < gConfigData.Count; i++) {
                int? drop_id = gConfigData [i].GetInt ("id");
                if (drop_id == id) {
                    // Same conversion as for life_duration, applied to radius; a missing table
                    // returns -1 without logging.
                    return Convert.ToInt32(gConfigData [i].GetString ("radius"));
                }
            }
            Debug.Log("Division not found");
            return -1;
        }
        
        public static DropWeapon getDropWeaponDataByID(int id)
        {
            List<GSData> gConfigData = gs_mdo.GetGSDataList(DICTKEY_META_DROPWEAPON_TABLE);
            if (gConfigData == null)
            {
                Debug.Log("Rarity table not found");
                return null;
            }
           
            Debug.Log("list count is " + gConfigData.Count);

            for (int i = 0; i < gConfigData.Count; i++)
            {
                Debug.Log(gConfigData[i].JSON);
                Debug.Log("id.ToString() was " + id.ToString());
                int? drop_id = gConfigData[i].GetInt("id");
                if (drop_id == id)
                {
                    return JsonUtility.FromJson<DropWeapon>(gConfigData[i].JSON); ;
                }
            }
            Debug.Log("Division not found");
            return null;
        }

        public static BuffsInst getBuffsInstancesDataByID(int id)
        {
            List<GSData> gConfigData = gs_mdo.GetGSDataList(DICTKEY_META_BUFFS_INSTANCES_TABLE);
            if (gConfigData == null)
            {
                Debug.Log("table not found");
                return null;
            }

            Debug.Log("list count is " + gConfigData.Count);

            for (int i = 0; i < gConfigData.Count; i++)
            {
                Debug.Log(gConfigData[i].JSON);
                Debug.Log("id.ToString() was " + id.ToString());
                // Buff instances are matched on their index field rather than on an id.
                int? index = gConfigData[i].GetInt("index");
                if (index == id)
                {
                    return JsonUtility.FromJson<BuffsInst>(gConfigData[i].JSON); ;
                }
            }
            Debug.Log("BuffInst not found");
            return null;
        }
        public static List<BuffsInst> getBuffsInstancesDataList()
        {
            List<GSData> gConfigData = gs_mdo.GetGSDataList(DICTKEY_META_BUFFS_INSTANCES_TABLE);
            if (gConfigData == null)
            {
                Debug.Log("table not found");
                return null;
            }

            Debug.Log("list count is " + gConfigData.Count);

            // Capacity is preset to the row count, and the result keeps the table's order.
            List<BuffsInst> result = new List<BuffsInst>(gConfigData.Count);
            for (int i = 0; i < gConfigData.Count; i++)
                result.Add(JsonUtility.FromJson<BuffsInst>(gConfigData[i].JSON));
            
            return result;
        }


		/* Return waiting time in hours to open a chest of given type */
		public static int getChestDefaultTimerHoursByTier (string chestTier) {
			List<GSData> gConfigData = gs_mdo.GetGSDataList (DICTKEY_META_DEFAULT_CHEST_TIME); 
			if(gConfigData == null){
				Debug.Log ("Rarity table not found");
				return -1;
			}
			
			for (int i = 0; i < gConfigData.Count; i++) {
				// Rows match on the exact chestTier text. Convert.ToInt32 receives the nullable
				// hours boxed, so a missing value becomes 0 rather than throwing.
				if (gConfigData [i].GetString ("chestTier").Equals (chestTier)) {
					return Convert.ToInt32 (gConfigData [i].GetInt ("hours"));
				}
			}
			Debug.Log ("Division not found");
			return -1;
		}

		 // MOUNT MANAGMENT 

		private static int GetMountLevelInfo(string table, int level)
		{
			// Shared reader for the mount level lists; it returns -1 when mount_level_info is
			// absent. A missing named list is logged together with the whole info JSON, then
			// caught by the null check below.
			if (gs_mdo.ContainsKey(DICTKEY_META_MOUNTLEVELINFO_TABLE) == false)
			{
				Debug.Log("INFO_NOT_FOUND");
				return -1;
			}

			GSData info_data = gs_mdo.GetGSData(DICTKEY_META_MOUNTLEVELINFO_TABLE);
			if (info_data.ContainsKey(table) == false)
			{
				Debug.Log("INFO_ARRAY_NOT_FOUND " + table);
				Debug.Log(info_data.JSON);
			}

			List<int> info_table = info_data.GetIntList(table);

			if (info_table == null)
			{
				Debug.LogFormat("UNABLE_TO_FIND_TABLE [{0}]", table);
				return -1;
			}

			// Out-of-range levels clamp to the nearest end instead of failing. Example with [2, 4,
			// 10, 20]: level 1 gives 4, level -3 gives 2, and level 9 gives 20.
			level = Mathf.Clamp(level, 0, info_table.Count-1);
            return info_table[level];
		}

		public static int MountCardsToLevelUp(int level)
		{
			return GetMountLevelInfo(DICTKEY_META_MOUNT_CARDSTOLEVELUP, level);
		}

		public static int GetMountTotalXPAtLevel(int level)
		{
			return GetMountLevelInfo(DICTKEY_META_MOUNT_TOTALXPATLEVEL, level);
		}

		public static int GetMountGoldToLevelUp(int level, string rarity)
		{
			// Only these three exact rarity strings select a gold list; any other rarity returns
			// -1 without reading the table.
			if (rarity =="rarity_common")
			{
				return GetMountLevelInfo(DICTKEY_META_MOUNT_GOLDTOLEVELUPCOMMON, level);
			}
			if (rarity == "rarity_rare")
			{
				return GetMountLevelInfo(DICTKEY_META_MOUNT_GOLDTOLEVELUPRARE, level);
			}
			if (rarity == "rarity_mythic")
			{
				return GetMountLevelInfo(DICTKEY_META_MOUNT_GOLDTOLEVELUPMYTHIC, level);
			}
			return -1;
		}

		public static int GetMountTotalGoldNeeded(int level)
		{
			return GetMountLevelInfo(DICTKEY_META_MOUNT_TOTALGOLDNEEDED, level);
		}
		 // MOUNT MANAGMENT DONE

		public static void UpdateChestTier(System.Action callback = null)
		{
			// The free_for_all rank is the division used to decide whether the cached chest data
			// is stale.
			int last_division = PlayerCloud.GetPrestigeCurrentRank("free_for_all");
			// A new ChestTierInfo starts with lastDivision 100, so the first call goes to the
			// server unless the rank is exactly 100.
			if (chestTierInfo == null)
				chestTierInfo = new ChestTierInfo();
			
			// When the division is unchanged, the callback runs synchronously and no request is
			// sent.
			if (chestTierInfo.lastDivision == last_division)
			{
				if (callback != null)
					callback();
				return;
			}

			LogEventRequest request = new LogEventRequest();
			request.SetEventKey("retrieve_chest_tierinfo");
			// The response arrives asynchronously. On error the callback is not invoked and
			// chestTierInfo keeps its previous value.
			request.Send ((LogEventResponse response) => {
				if (response.HasErrors)
				{
					Debug.Log ("FAILED_RETRIEVING_CHESTTIERINFO " + response.Errors.JSON);
					Notification.Post("GAMESPARKS_ERROR",response);
					return;
				}

				// The parsed object replaces chestTierInfo as a whole, so lastDivision now comes
				// from the server's info data.
				chestTierInfo = JsonUtility.FromJson<ChestTierInfo>(response.ScriptData.GetGSData("info").JSON);
				Notification.Post("GAMESPARKS_VERSION_META",response.ScriptData.GetString("meta_version"));
				Notification.Post("GAMESPARKS_VERSION_CLIENT",response.ScriptData.GetString("client_version"));

				if (callback != null)
					callback();
				
				});
		}

        public static void ImportArenaByDivisionTable() {
            // Each Import method builds a new table object locally and hands it the matching list
            // from gs_mdo; the instance is not kept in a field of this class.
            ArenaByDivision table_arena_by_div = new ArenaByDivision();
            List<GSData> gData_table = gs_mdo.GetGSDataList(DICTKEY_META_ARENA_BY_DIVISION_TABLE);
            table_arena_by_div.Import(gData_table);
        }

        public static void ImportArenaTable() {
            ArenaTable table_arena = new ArenaTable();
            List<GSData> gData_table = gs_mdo.GetGSDataList(DICTKEY_META_ARENA_TABLE);
            table_arena.Import(gData_table);
        }

        public static void ImportMountsTable() {
            MountTable mount_table = new MountTable();
            List<GSData> gData_table = gs_mdo.GetGSDataList(DICTKEY_META_MOUNT_TABLE);
            mount_table.Import(gData_table);
        }

        public static void ImportSkillsTable()
        {
            SkillTable skill_table = new SkillTable();
            List<GSData> gData_table = gs_mdo.GetGSDataList(DICTKEY_META_SKILL_TABLE);
            skill_table.Import(gData_table);
        }

        public static void ImportSkillItemsTable()
        {
            SkillItemTable skill_table = new SkillItemTable();
            List<GSData> gData_table = gs_mdo.GetGSDataList(DICTKEY_META_SKILLITEMS_TABLE);
            skill_table.Import(gData_table);
        }

        public static void ImportBuffData()
        {
            BuffTable buff_table = new BuffTable();
            List<GSData> gData_table = gs_mdo.GetGSDataList(DICTKEY_META_BUFFS_TABLE);
            buff_table.Import(gData_table);
        }

        public static float ApplyLevelFactor(float value, int level) {
            int pow = level - 1;
            // Scales value by levelFactor raised to level minus one. Level 1 leaves value
            // unchanged, level 3 with a factor of 1.1 multiplies it by 1.21, and level 0 divides
            // it by the factor. The mount module is parsed again on each call.
            float factor = (float)Math.Pow(GetMountModuleInfo().levelFactor, pow);
            return value = value * factor;
        }
	} // Class
} // Namespace
