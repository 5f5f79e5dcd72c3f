/*
 * Holds the player's cloud data in static state shared by the whole game. ImportEntirePackage
 * parses one server bundle twice: into a raw nested dictionary, which most getters and setters
 * read and edit in place, and into a typed PlayerDataObject, which backs the inventory, league and
 * info lookups. Mount level stats live in a separate list that server requests rebuild or update.
 * Currency and prestige reads go to wallet modules and cloud metadata. Most accessors need the
 * bundle imported first, because many of them index the data without null checks. The file also
 * declares the JSON data shapes and a sprite lookup asset for rarities.
 */
using GA.Db;
using GA.Modules.Currency;
using GA.Modules.Prestige;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using Prirofen.Gamesparks.Modules.Inventory;
using Prirofen.Gamesparks.Modules.League;

namespace GA
{
    public class PlayerCloud
    {
        /// <summary>
        /// Keys into the raw bundle dictionary; each must equal the field name used in the bundle
        /// JSON, or lookups miss or throw.
        /// </summary>
        public const string DICTKEY_TEMPLATE = "t";
        public const string DICTKEY_PLAYERID = "_id";
        public const string DICTKEY_DATAVERSION = "_dataVersion";
        public const string DICTKEY_INFOITEM = "infoItem";
        public const string DICTKEY_WALLET = "wallet";
        public const string DICTKEY_MOUNTS = "mounts";
        public const string DICTKEY_ITEMS = "inventoryList";
        public const string DICTKEY_LASTCHESTTIME = "lastFanMail";
        public const string DICTKEY_GEMS = "gems";
        public const string DICTKEY_GOLD = "gold";
        public const string DICTKEY_PRESTIGE = "prestige";
        public const string DICTKEY_BATTLEMETRIC = "battleMetric";
        public const string DICTKEY_BATTLEMETRICPOWER = "power";
        public const string DICTKEY_FANMAIL= "fanMail";
        public const string DICTKEY_BATTLECHEST = "battleChest";
        public const string DICTKEY_AVATAR = "avatar";
        public const string DICTKEY_STOREMODULE = "storeModule";
        public const string DICTKEY_INVENTORYMODULE = "inventoryModule";
        public const string DICTKEY_BUFFSCOLLECTED = "buffsCollected";
        /// <summary>
        /// Per-instance cache for the Inventory property, which reaches it through
        /// GameManager.Get.playerCloud rather than through this.
        /// </summary>
        InventoryModule _inventoryModule;
		/// <summary>
		/// Typed view of the last imported bundle; null until ImportEntirePackage runs.
		/// </summary>
		static PlayerDataObject pdo;
        /// <summary>
        /// Raw dictionary tree of the last imported bundle; chest and mount setters mutate its
        /// nested dictionaries and lists in place, so later reads see those edits.
        /// </summary>
        static Dictionary<string, object> pddo;
        /// <summary>
        /// Filled once by CurrencyWallet; a later ImportEntirePackage does not clear it, so it
        /// keeps the first wallet read.
        /// </summary>
        static Wallet _currencyWallet;

        /// <summary>
        /// Mount level stats, one entry per mount name; rebuilt by UpdatePlayerMountLevelData and
        /// upserted by SetMountLevelItem.
        /// </summary>
        public static List<MountLevelData> mdo;
        /// <summary>
        /// Set once a bundle has been imported; nothing in this class sets it back to false.
        /// </summary>
        public static bool isReady;

        public void ImportEntirePackage(LogEventResponse response)
        {
            // The whole player state arrives under the "bundle" key of the response's script data.
            GSData data = response.ScriptData.GetGSData("bundle");
            string json = data.JSON;
            // The same JSON is parsed twice: GSJson gives the editable dictionary tree, and
            // JsonUtility gives the typed object.
            pddo = GSJson.From(json) as Dictionary<string, object>;
            // JsonUtility maps only public fields, so inventoryModule and leagueModule are filled
            // here; the property members of PlayerDataObject are served by the dictionary-based
            // getters instead.
            pdo = JsonUtility.FromJson<PlayerDataObject>(json);


            if (string.IsNullOrEmpty(GSAccount.GetDisplayName()))
            {
            }

               
            // Set after both views are assigned, so code that waits on isReady sees both of them.
            isReady = true;

        }

        /// <summary>
        /// Built from the raw dictionary through CloudTools, not from the cached typed object, so
        /// it reflects in-place edits made to pddo.
        /// </summary>
        public static PlayerDataObject GetPlayerData()
        {
            return CloudTools.GetObject<PlayerDataObject>(pddo);
        }

        /// <summary>
        /// Returns null before import. A missing "_id" key throws, and a non-string value gives
        /// null.
        /// </summary>
        public static string GetPlayerID()
        {
            if (pddo != null)
                return pddo[DICTKEY_PLAYERID] as string;
            else
                return null;
        }

        /// <summary>
        /// Needs the bundle imported first; with no bundle or no key the indexer throws.
        /// </summary>
        public static string GetDataVersion()
        {
            return pddo[DICTKEY_DATAVERSION] as string;
        }

        public void SetDisplayName(string displayName)
        {      
            GSAccount.SetDisplayName(displayName);
        }

        /// <summary>
        /// Returns 0 when no bundle is loaded or the key is absent, so callers see a zero time
        /// instead of an error.
        /// </summary>
        public static long GetLastFanMail()
        {
            if (pddo == null)
                return 0;

            if (!pddo.ContainsKey(DICTKEY_LASTCHESTTIME))
                return 0;

            // The value is read through its string form so that any numeric type the JSON produced
            // can be parsed.
            string temp = pddo[DICTKEY_LASTCHESTTIME].ToString();
            float time = float.Parse(temp);
            // The cast truncates toward zero; for example, 1234.9 gives 1234.
            return (long)time;
        }

		/// <summary>
		/// Returns null for no bundle, no key, or a value that is not a dictionary.
		/// </summary>
		public static Dictionary<string, object> GetInfoDict()
        {
            if (pddo == null)
                return null;
            if (!pddo.ContainsKey(DICTKEY_INFOITEM))
                return null;
            return pddo[DICTKEY_INFOITEM] as Dictionary<string, object>;
        }

        /// <summary>
        /// Prefers the typed object and falls back to converting the raw "infoItem" dictionary when
        /// that member is null.
        /// </summary>
        public static PlayerInfoItem GetInfo()
        {
            if (pdo != null && pdo.infoItem!=null)
                return pdo.infoItem;

            return CloudTools.GetObject<PlayerInfoItem>(GetInfoDict());
        }

        /// <summary>
        /// Searches the whole bundle tree for the named dictionary through CloudTools.
        /// </summary>
        public static Dictionary<string, object> FindDict(string name)
        {
            return CloudTools.FindDict(name, pddo);
        }

        public static PlayerAvatar GetAvatar()
        {
            return CloudTools.FindObject<PlayerAvatar>(DICTKEY_AVATAR, pddo);
        }

        #region Cosmetic Inventory
        /// <summary>
        /// Lazily adopts the imported inventory module and guarantees a non-null containers list,
        /// so callers can add containers without checking. Needs a prior import, because pdo is
        /// read on first access.
        /// </summary>
        public static InventoryModule Inventory
        {
            get
            {
                if (GameManager.Get.playerCloud._inventoryModule == null)
                {
                    // The cached reference is kept afterwards, so later imports do not replace an
                    // inventory already handed out.
                    GameManager.Get.playerCloud._inventoryModule = pdo.inventoryModule;
                }            

                if (GameManager.Get.playerCloud._inventoryModule.containers == null)
                {
                    GameManager.Get.playerCloud._inventoryModule.containers = new List<InventoryContainer>();
                }

                return GameManager.Get.playerCloud._inventoryModule;

            }
        }

        /// <summary>
        /// Instance-level access to the static Inventory property.
        /// </summary>
        public InventoryModule GetInventory()
        {
            return Inventory;
        }
        #endregion
        #region Mounts 

        /// <summary>
        /// Returns null before import; once a bundle is loaded, a bundle without the "mounts" key
        /// throws.
        /// </summary>
        public static Dictionary<string, object> GetMountsDictionary()
        {
            if (pddo == null)
                return null;
            return pddo[DICTKEY_MOUNTS] as Dictionary<string, object>;
        }

        public static Dictionary<string, object> GetMountDict(string type)
        {
            if (pddo == null)
                return null;

            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // MountType member.
            return GetMountDict((MountType)Enum.Parse(typeof(MountType), type));
        }

        public static Dictionary<string, object> GetMountDict(MountType type)
        {
            var mounts = GetMountsDictionary();

            // Mount entries are keyed by the enum member's name string.
            if (mounts != null && mounts.ContainsKey(type.ToString()))
            {
                return mounts[type.ToString()] as Dictionary<string, object>;
            }

            return null;

        }

        /// <summary>
        /// Parses before any null check, so an unknown type name throws even when no bundle is
        /// loaded.
        /// </summary>
        public static MountItem GetMountItem(string type)
        {
            MountType m = (MountType)Enum.Parse(typeof(MountType), type);
            return GetMountItem(m);
        }

        public static MountItem GetMountItem(MountType type)
        {
            if (pddo == null)
                return null;

            // Returns null when no entry exists for the type; otherwise it converts the stored
            // dictionary into a MountItem.
            Dictionary<string, object> mountDict = GetMountDict(type);

            if (mountDict != null)
            {
                return CloudTools.GetObject<MountItem>(mountDict);
            }

            return null;
        }

        /// <summary>
        /// Edits the stored mount dictionary in place, so a later GetMountItem sees the new value.
        /// Example: a stored xp of 40 plus 15 writes 55. The mount entry must already exist and
        /// mountId must be a MountType name.
        /// </summary>
        public static void AddMountXP(string mountId, int xp)
        {
            var mounts = GetMountDict(mountId);
            // Convert.ToInt32 copes with the numeric type the JSON parser chose for "xp".
            var xpc = Convert.ToInt32(mounts["xp"]) + xp;
            mounts["xp"] = xpc;
        }

        /// <summary>
        /// Overwrites xp outright in the stored mount dictionary; the entry must exist.
        /// </summary>
        public static void SetMountXP(string mountId, int xp)
        {
            var mounts = GetMountDict(mountId);
            mounts["xp"] = xp;
        }

        /// <summary>
        /// Overwrites level in the stored mount dictionary; the entry must exist.
        /// </summary>
        public static void SetMountLevel(string mountId, int level)
        {
            var mounts = GetMountDict(mountId);
            mounts["level"] = level;
        }

        public static void SetMountItem(MountItem mount)
        {
            // Serializing with JsonUtility and re-parsing with MiniJSON stores the mount in the
            // same plain dictionary shape as the imported entries.
            string s = JsonUtility.ToJson(mount);

            Dictionary<string, object> mountsDict = GetMountsDictionary();

            // With no mounts dictionary loaded the call does nothing.
            if (mountsDict == null)
                return;

            Dictionary<string, object> mountDict = MiniJSON.Json.Deserialize(s) as Dictionary<string, object>;
            
            // Keyed by the item's own type string, which replaces any existing entry for that
            // mount.
            mountsDict[mount.type] = mountDict;

            var newMount = GetMountItem(mount.type);
        }

        /// <summary>
        /// Stores a server-sent mount under its "type" field. It needs the mounts dictionary
        /// present, because no null check is made here.
        /// </summary>
        public static void SetMountItem(GSData mount)
        {        
            var mounts = GetMountsDictionary();
            // The GSJson round trip turns GSData into a plain dictionary like the other entries.
            string s = GSJson.To(mount);

            Dictionary<string, object> mountDict = GSJson.From(s) as Dictionary<string, object>;

            mounts[mount.GetString("type")] = mountDict;
        }

        /// <summary>
        /// Inserts or replaces level data by mount name. The first entry with an equal name is
        /// replaced, and otherwise the data is appended.
        /// </summary>
        public static void SetMountLevelItem(MountLevelData mount)
        {
            if (mdo == null)
                mdo = new List<MountLevelData>();

            // Every stored entry needs a non-null name, because Equals is called on it.
            int index = mdo.FindIndex(x => x.name.Equals(mount.name));
            if (index >= 0)
            {

                mdo[index] = mount;
            }
            else
            {
                mdo.Add(mount);
            }
        }

        /// <summary>
        /// Fetches one mount's record and level stats from the server and stores both locally. On
        /// error it logs, posts GAMESPARKS_ERROR and returns without invoking the callback.
        /// </summary>
        public static void UpdatePlayerMount(string mount, Action<object> callback = null)
        {
            new LogEventRequest()
                .SetEventKey("retrieve_mount_info")
                .SetEventAttribute("mount_type", mount)
                .Send((response) =>
                {
                    if (response.HasErrors)
                    {
                        Debug.Log(response.Errors.JSON); // Debug switch
                        Notification.Post("GAMESPARKS_ERROR", response);
                        return;
                    }

                    // Version strings are posted on every successful response, before any data is
                    // stored.
                    Notification.Post("GAMESPARKS_VERSION_META", response.ScriptData.GetString("meta_version"));
                    Notification.Post("GAMESPARKS_VERSION_CLIENT", response.ScriptData.GetString("client_version"));

                    GSData mountinfo = response.ScriptData.GetGSData("mount_info");
                    string json = response.ScriptData.GetGSData("mount_level_info").JSON;
                    MountLevelData mountLevelInfo = JsonUtility.FromJson<MountLevelData>(json);

                    // Both stores happen before the callback, so the callback reads the updated
                    // mount.
                    SetMountItem(mountinfo);
                    SetMountLevelItem(mountLevelInfo);

                    // The callback receives the MountItem re-read from the store; mount must be a
                    // MountType name, or parsing throws here.
                    if (callback != null)
                    {
                        callback(GetMountItem(mount));
                    }

            });
        }

        /// <summary>
        /// Reloads the level stats for all mounts. The callback runs first, on error and on success
        /// alike, and it runs before mdo is rebuilt, so it cannot rely on the new list.
        /// </summary>
        public static void UpdatePlayerMountLevelData(Action<LogEventResponse> callback)
        {
            new LogEventRequest()
                .SetEventKey("retrieve_mount_level_data")
                .SetMaxResponseTimeInSeconds(5) // To return quickly
                .SetDurable(true) // Will run once client reconnects
                .Send((response) => {

                if (callback != null)
                    callback(response);

                // On error mdo is left untouched and GAMESPARKS_ERROR is posted.
                if (response.HasErrors)
                {
                    Notification.Post("GAMESPARKS_ERROR", response);
                    return;
                }

                    List<GSData> obj = response.ScriptData.GetGSDataList("mount_level_data");
                    // The list is replaced wholesale, and it ends up empty when the response holds
                    // no "mount_level_data" list.
                    mdo = new List<MountLevelData>();

                    if (obj != null)
                    {
                        for (int i = 0; i < obj.Count; i++)
                        {
                            mdo.Add(JsonUtility.FromJson<MountLevelData>(obj[i].JSON));
                        }

                    }
            });
        }

        /// <summary>
        /// Needs mdo loaded. When no entry matches, FindIndex returns -1 and the indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static MountLevelData getMountLevelData(string type)
        {
            int index = mdo.FindIndex(x => x.name.Equals(type));
            return mdo[index];
        }

        #endregion

        #region Chests

        /// <summary>
        /// Returns the live list inside the bundle, so edits to it persist. The cast throws if the
        /// stored value is not a List&lt;object&gt;.
        /// </summary>
        public static List<object> GetBattleChestArray()
        {
            if (pddo == null)
                return null;

            // A missing "battleChest" key throws here once a bundle is loaded.
            return (List<object>)(pddo[DICTKEY_BATTLECHEST]);
        }

        public static List<object> GetFanMailChestArray()
        {
            if (pddo == null)
                return null;

            return (List<object>)(pddo[DICTKEY_FANMAIL]);
        }

        /// <summary>
        /// Replaces the fan mail list reference; needs a bundle loaded.
        /// </summary>
        public static void SetFanMailChestArray(List<object> array)
        {
			pddo[DICTKEY_FANMAIL] = array;
        }

        /// <summary>
        /// index must be within the battle chest list, and the entry must be a dictionary.
        /// </summary>
        public static BattleChestItem GetChest(int index)
        {
            List<object> chestArray = GetBattleChestArray();
            return CloudTools.GetObject<BattleChestItem>((Dictionary<string, object>)chestArray[index]);

        }

        /// <summary>
        /// Places the chest at the list position given by its id, clamped to the range 0 to Count.
        /// Example with 3 chests: id 7 clamps to 3 and is appended; id 1 replaces slot 1; id -1
        /// clamps to 0 and replaces slot 0.
        /// </summary>
        public static void SetChest(BattleChestItem chest)
        {
            int index = chest.id;
            List<object> chestArray = GetBattleChestArray();

			// Clamping to Count, not Count - 1, lets an out-of-range id fall through to the append
			// branch.
			index = Mathf.Clamp(index, 0, chestArray.Count);
			if (chestArray.Count <= index) {
				chestArray.Add (Json.Deserialize(JsonUtility.ToJson(chest))as Dictionary<string, object>);
			} else {

				chestArray [index] = Json.Deserialize(JsonUtility.ToJson(chest))as Dictionary<string, object>;
			}

           
        }

        /// <summary>
        /// An index at or past the end appends one entry at the end, whatever the gap; for example,
        /// with 2 chests, index 5 lands at 2. A negative index changes nothing.
        /// </summary>
        public static void SetChestFromJSON(int index, string json)
        {
            List<object> chestArray = GetBattleChestArray();   
            if (chestArray.Count<=index)
            {
                chestArray.Add(MiniJSON.Json.Deserialize(json)as Dictionary<string, object>);
            }
            else if (index >= 0 && index < chestArray.Count)
            {
                chestArray[index] = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            }

            
        }

        static void SortChests(List<UnityEngine.Object> chests)
        {
        }

        /// <summary>
        /// Overwrites the slot with an empty placeholder (id -1, tier "empty", opened) instead of
        /// removing it, so the other chests keep their indices. index must be in range.
        /// </summary>
        public static void removeChest(int index)
        {
            List<object> chestArray = GetBattleChestArray();
            Debug.Log("removeChest: chest was removed at index "+ index);
            chestArray[index] = Json.Deserialize(JsonUtility.ToJson(new BattleChestItem() { id = -1, chestTier = "empty", createdAt = 1, openDateTime = -1, isOpened = true })) as Dictionary<string, object>;
        }
        /// <summary>
        /// Same placeholder swap as removeChest, applied to the fan mail chest list.
        /// </summary>
        public static void removeFreeChest(int index)
        {
            List<object> chestArray = GetFanMailChestArray();
            Debug.Log("removeChest: chest was removed at index " + index);
            chestArray[index] = Json.Deserialize(JsonUtility.ToJson(new BattleChestItem() { id = -1, chestTier = "empty", createdAt = 1, openDateTime = -1, isOpened = true })) as Dictionary<string, object>;
        }

        #endregion

        #region League 

        //********* league related functions ************

        public static void SetOldLeagueListbyId(string leagueId, List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> leagueList)
        {
            // Only the first entry with a matching id is updated; with no match nothing changes.
            // Needs pdo imported with a league module.
            for (int i = 0; i < GetLeagueModuleInfo().leagueData.Count; i++)
            {
                if (GetLeagueModuleInfo().leagueData[i].leagueId == leagueId)
                {
                    GetLeagueModuleInfo().leagueData[i].oldLeagueList = leagueList;
                    return;
                }
            }
        }

        public static void SetCurrentLeagueListbyId(string leagueId, List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> leagueList)
        {
            // Only the first entry with a matching id is updated; with no match nothing changes.
            for (int i = 0; i < GetLeagueModuleInfo().leagueData.Count; i++)
            {
                if (GetLeagueModuleInfo().leagueData[i].leagueId == leagueId)
                {
                    GetLeagueModuleInfo().leagueData[i].currentLeagueList = leagueList;
                    return;
                }
            }
        }

        /// <summary>
        /// Scans every entry, so the last match wins. With no match the result is a fresh empty
        /// list, and a matched entry's own list is returned as is, even if it is null.
        /// </summary>
        public static List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> GetOldLeagueListById(string leagueId)
        {
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueInstanceData> leagueList = GetLeagueModuleInfo().leagueData;
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> result = new List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData>();
            for (int i = 0; i < leagueList.Count; i++)
            {
                if (leagueList[i].leagueId == leagueId)
                {
                    result = leagueList[i].oldLeagueList;
                }
            }

            return result;
        }

        /// <summary>
        /// Same last-match-wins scan as GetOldLeagueListById, but returns the current league list.
        /// </summary>
        public static List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> GetCurrentLeagueListById(string leagueId)
        {
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueInstanceData> leagueList = GetLeagueModuleInfo().leagueData;
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> result = new List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData>();
            for (int i = 0; i < leagueList.Count; i++)
            {
                if (leagueList[i].leagueId == leagueId)
                {
                    result = leagueList[i].currentLeagueList;
                }
            }

            return result;
        }

        /// <summary>
        /// Matches on league type; the last matching entry wins, and with no match an empty list is
        /// returned.
        /// </summary>
        public static List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> GetOldLeagueListByType(string leagueType)
        {
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueInstanceData> leagueList = GetLeagueModuleInfo().leagueData;
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> result = new List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData>();
            for (int i = 0; i < leagueList.Count; i++)
            {
                if (leagueList[i].leagueType == leagueType)
                {
                    result = leagueList[i].oldLeagueList;
                }
            }

            return result;
        }

        /// <summary>
        /// Same type-based scan, returning the current league list of the last matching entry.
        /// </summary>
        public static List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> GetCurrentLeagueListByType(string leagueType)
        {
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueInstanceData> leagueList = GetLeagueModuleInfo().leagueData;
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> result = new List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData>();
            for (int i = 0; i < leagueList.Count; i++)
            {
                if (leagueList[i].leagueType == leagueType)
                {
                    result = leagueList[i].currentLeagueList;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the id of the last entry with the given type, or string.Empty when none matches.
        /// </summary>
        public static string GetCurrentLeagueIDbyType(string leagueType)
        {
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueInstanceData> leagueList = GetLeagueModuleInfo().leagueData;
            string result = string.Empty;
            for (int i = 0; i < leagueList.Count; i++)
            {
                if (leagueList[i].leagueType == leagueType)
                {
                    result = leagueList[i].leagueId;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the division name of the last entry with the given type, or string.Empty when
        /// none matches.
        /// </summary>
        public static string GetLeagueDivisionNameByType(string leagueType)
        {
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueInstanceData> leagueList = GetLeagueModuleInfo().leagueData;
            string result = string.Empty;
            for (int i = 0; i < leagueList.Count; i++)
            {
                if (leagueList[i].leagueType == leagueType)
                {
                    result = leagueList[i].divName;
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the id-based setters, this updates every entry of the type, not only the first.
        /// It returns the name it was given.
        /// </summary>
        public static string SetLeagueDivisionNameByType(string leagueType, string divName)
        {
            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueInstanceData> leagueList = GetLeagueModuleInfo().leagueData;
            for (int i = 0; i < leagueList.Count; i++)
            {
                if (leagueList[i].leagueType == leagueType)
                {
                    leagueList[i].divName = divName;
                }
            }

            return divName;
        }

        /// <summary>
        /// Reads the typed object, so it throws if no bundle has been imported.
        /// </summary>
        public static Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueDataModel GetLeagueModuleInfo()
        {
            return pdo.leagueModule;
        }

        //*************** league related functions end ********************
        
        #endregion

        #region Prestige
        public static int GetPrestigeCurrentRank(string prestigeType)
        {
            // The current prestige value comes from PrestigeWalletModule and is turned into a rank
            // through the shared threshold table.
            int currentPrestige = PrestigeWalletModule.GetPrestigeItem(prestigeType).prestige;
            return GetPrestigeRankFor(prestigeType, currentPrestige);

        }

        /// <summary>
        /// The rank is the index of the first threshold strictly above amount, and Count if amount
        /// reaches every threshold. With the table [100, 500, 1000]: 50 gives 0, 500 gives 2, and
        /// 2000 gives 3. The table is read from MetaCloud.gs_mdo and is assumed to be ascending.
        /// </summary>
        public static int GetPrestigeRankFor(string prestigeType, int amount)
        {
            List<int> pTable = MetaCloud.gs_mdo.GetIntList("prestige_table");

            // A missing table is logged and treated as rank 0.
            if (pTable == null)
            {
                Debug.LogError("Prestige Table Rank numbers are missing from the cloud information)");
                return 0;
            }

            for (int i = 0; i < pTable.Count; i++)
            {
                if (pTable[i] > amount)
                    return i;
            }

            return pTable.Count;
        }

        /// <summary>
        /// Looks up the next prestige threshold in MetaCloud for the current rank.
        /// </summary>
        public static int GetPrestigeNextAmount(string prestigeType)
        {
            return MetaCloud.GetPrestigeNextAmount(GetPrestigeCurrentRank(prestigeType));
        }

        /// <summary>
        /// Looks up the display name for the current rank in MetaCloud.
        /// </summary>
        public static string GetPrestigeCurrentRankName(string prestigeType)
        {
            return MetaCloud.GetPrestigeRankName(GetPrestigeCurrentRank(prestigeType));
        }
        #endregion
        #region WALLET 
        /// <summary>
        /// Returns null when no bundle is loaded or it has no "wallet" dictionary.
        /// </summary>
        public static Dictionary<string, object> GetWalletDict()
        {
            if (pddo == null)
                return null;
            if (pddo.ContainsKey(DICTKEY_WALLET))
                return pddo[DICTKEY_WALLET] as Dictionary<string, object>;
            else
                return null;
        }

        /// <summary>
        /// Converts the wallet dictionary again on each call, unlike CurrencyWallet, which caches
        /// its first result.
        /// </summary>
        public static Wallet GetWallet()
        {
            return CloudTools.GetObject<Wallet>(GetWalletDict());
        }

        /// <summary>
        /// Built on first access and reused afterwards.
        /// </summary>
        public static Wallet CurrencyWallet
        {
            get
            {
                if(_currencyWallet == null)
                {
                    _currencyWallet = CloudTools.GetObject<Wallet>(GetWalletDict());
                }
                
                return _currencyWallet;
            }
        }

        /// <summary>
        /// Enum.Parse throws ArgumentException for a name that is not a CurrencyType member.
        /// </summary>
        public static int GetCurrency(string type)
        {
            CurrencyType cur = (CurrencyType)Enum.Parse(typeof(CurrencyType), type);
            return GetCurrency(cur);
        }

        public static int GetCurrency(CurrencyType type)
        {
            // -1 is returned for any currency type without a case below.
            int amount = -1;

            switch (type)
            {
                case CurrencyType.Gems:
                    amount = CurrencyWalletModule.GetCurrency(CurrencyType.Gems);
                    break;
                case CurrencyType.Gold:
                     amount = CurrencyWalletModule.GetCurrency(CurrencyType.Gold);
                    break; 
                case CurrencyType.PrestigeFreeForAll:
                    // Free-for-all prestige is read from the prestige item "free_for_all".
                    amount = PrestigeWalletModule.GetPrestigeItem("free_for_all").prestige; 
                    break;
                case CurrencyType.AdsTicket:
                    // The ads ticket counts as 1 while the "AdsTicket" tag is present in
                    // "tags_rewards", and as 0 otherwise.
                    amount = NewTagger.HasTag("tags_rewards", "AdsTicket") ? 1 : 0;
                    break;
            }           
            
            return amount;
        }

        public static int SetCurrency(CurrencyType type, int amount)
        {
            switch(type)
            {
				case CurrencyType.Gems:
                    amount = CurrencyWalletModule.GetCurrency(CurrencyType.Gems);
                    break;
				case CurrencyType.Gold:
                    amount = CurrencyWalletModule.GetCurrency(CurrencyType.Gold);
                    break;
                // A positive amount grants the ticket tag; zero or a negative amount consumes it.
                case CurrencyType.AdsTicket:
                    if (amount > 0)
                    {
                        NewTagger.SetTag("tags_rewards", "AdsTicket");
                    }
                    else
                    {
                        NewTagger.ConsumeTag("tags_rewards", "AdsTicket");
                    }
                    
                break;
            }          

            return amount;
        }

        public static int AddCurrency(CurrencyType type, int amount)
        {
            return CurrencyWalletModule.GetCurrency(type);
        }

        #endregion
	}

    #region DataObject

    /// <summary>
    /// Typed shape of the player bundle; _id and _dataVersion follow the bundle keys in
    /// DICTKEY_PLAYERID and DICTKEY_DATAVERSION.
    /// </summary>
    [Serializable]
    public class PlayerDataObject
    {

        public string _id { get; set; }
        public string _dataVersion { get; set; }
        public PlayerInfoItem infoItem { get; set; }
        public Wallet wallet { get; set; }
        /// <summary>
        /// Public field, so JsonUtility fills it on import.
        /// </summary>
        public InventoryModule inventoryModule;
        public List<BattleChestItem> battleChest { get; set; }
        public Dictionary<string, MountItem> mounts { get; set; }
        public Dictionary<string, PrestigeItem> prestigeWallet { get;set;}
        public Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueDataModel leagueModule;
       
    }
        
    /// <summary>
    /// Per-type prestige entry with its current value, last change and highest value.
    /// </summary>
    [Serializable]
    public class PrestigeItem
    {
        public int prestige;
        public int difference;
        public int highestValue;
    }

    /// <summary>
    /// Gem and gold balances as stored under the bundle's "wallet" key.
    /// </summary>
    [Serializable]
    public class Wallet
    {

        public int gems;
        public int gold;
    }

    /// <summary>
    /// Holds a single long value for a received reward.
    /// </summary>
    [Serializable]
    public class RewardTracker
    {
        public long recieved; // New Reward or not
    }

    /// <summary>
    /// A mount's stored record, written back into the bundle by SetMountItem through JsonUtility.
    /// </summary>
    [Serializable]
    public class MountItem
    {
        public string type; //dark_knight etc
        public long createdAt;
        public bool owned;
        public int level;
        public int xp;
        public double rarity;
        public string rarityType = "rarity_common"; // Rare /Epic / Legend
    }

    /// <summary>
    /// Float-typed counterpart of the numeric fields in MountLevelData.
    /// </summary>
    public class MountLevelDataConverted
    {
        public float attack_speed;
        public string group;
        public string name;
        public float move_speed;
        public float rotate_speed;
        public float body_width;
        public float hp;
        public float damage;
        public float attack_angle;
        public float range;
        public SkillLevelDataConverted[] skills;
        public bool attack_as_fraction;
        public string ability_format;
    }

    /// <summary>
    /// Mount level stats as the server sends them, with numeric values kept as strings; entries in
    /// the mdo list are matched by name.
    /// </summary>
    [Serializable]
    public class MountLevelData
    {
        public string attack_type; // this isn't used, so doesn't need to be a float
        public string attack_speed;
        public string group;
        public string name;
        public string move_speed;
        public string rotate_speed;
        public string body_width;
        public string hp;
        public string damage;
        public string attack_angle;
        public string out_of_area_aiming_duration;
        public string multi_attack_kind;
        public string range;
        public string passive_id;
        public string id;
        public string active_id;
        public SkillLevelData[] skills;
        public string unowned;
        public string attack_as_fraction;
        public string ability_format;
    }

    /// <summary>
    /// Float-typed counterpart of the numeric fields in SkillLevelData.
    /// </summary>
    public class SkillLevelDataConverted
    {
        public int id;
        public float damage;
        public float damage_distance;
        public float speed_plus;
        public float effect_duration;
        public float atkspeed_plus;
        public float cool_down;
        public float offset_dist;
    }

    /// <summary>
    /// Per-skill settings as delivered, with numeric values kept as strings.
    /// </summary>
    [Serializable]
    public class SkillLevelData
    {
        public int id;
        public string name;
        public string type;
        public string attack_type;
        public string apply_to;
        public string cond_to_happen;
        public string add_to;
        public string cond_to_end;
        public string damage;
        public string max_damage;
        public string damage_type;
        //for skill value change per energy
        public string damage_distance;
        public string heal;
        public string heal_type;
        public string heal_duration;
        public string speed_plus;
        public string speed_duration;
        public string speed_type;
        public string effect_duration;
        public string atkspeed_plus;
        public string atkspeed_plus_type;
        public string cool_down;
        public string ability_range;
        public string drop_weapon_id;
        public string offset_dist;
    }

    [Serializable]
    /// <summary>
    /// Current Object of level and name
    /// </summary>
    public class PlayerInfoItem
    {
        public long createdAt; // CoreLogSDK.GetDateTimeNow ();
        public string name; // Name of Entered On Profile / Or First Login Name
    }

    /// <summary>
    /// Avatar appearance stored under the bundle's "avatar" key and read through GetAvatar.
    /// </summary>
    [Serializable]
    public class PlayerAvatar
    {
        public string gender;
        public string skinColour;
    }
    /// <summary>
    /// Tracks received and total counts for a mount or skill.
    /// </summary>
    [Serializable]
    public class PresentItemTracker
    {
        public string type; // mount/skill name
        public int totalRecieved; // new item or not based on recieved // Later cross check with Totals
        public int totalAmount; // to confirm on ui, did player got new item
    }

    /// <summary>
    /// Mail entry with an index, a creation time and an opened flag.
    /// </summary>
    [Serializable]
    public class MailItem
    {
        public int id; // -1 for new mail else index
        public long createdAt;  // CloudHelper.GetDateTimeNow
        public bool isOpened; // Mail Received and opened or not
    }

    /// <summary>
    /// Chest slot stored in the battle chest and fan mail lists; removeChest marks an emptied slot
    /// with id -1 and the tier "empty".
    /// </summary>
    [Serializable]
    public class BattleChestItem
    {
        public int id; // -1 for new chest
        public long createdAt;  // CloudHelper.GetDateTimeNow
        public bool isOpened; // IF true the chest is waiting in the list to be claimed
        public string chestTier; // 1,2,3,4 generated at random, used to allow player to specify what chest they want
        public long openDateTime;
		public int dropCount;
		public int chestDivision;
		public int timesAdvanced;

        /// <summary>
        /// Resets only the id; every other field keeps its value.
        /// </summary>
        public void Clear()
        {
            id = -1;
        }

        /// <summary>
        /// Seconds until openDateTime, which is read as milliseconds since the Unix epoch. The
        /// result is negative once that time has passed.
        /// </summary>
        public long GetChestRemainingSeconds()
        {
            // The epoch base is UTC, so the result can be compared with DateTime.UtcNow.
            DateTime chestDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(openDateTime);
            DateTime curDate = DateTime.UtcNow;
            // Both file times count 100-nanosecond ticks since 1601, so their difference is
            // exactly the TimeSpan ticks between the two dates.
            TimeSpan diff = new TimeSpan(chestDate.ToFileTime() - curDate.ToFileTime());

            // The cast truncates toward zero; for example, 90.5 seconds gives 90.
            long ret = (long)diff.TotalSeconds;

            return ret;
        }

        /// <summary>
        /// The cost is the tier's default timer hours times 4, rounded up, and it depends only on
        /// the tier. Examples: 2.5 hours gives 10, and 1.1 hours gives 4.4, rounded up to 5.
        /// </summary>
        public int GetGemCostRemaining() => (int)Math.Ceiling(MetaCloud.getChestDefaultTimerHoursByTier(chestTier) * 4d);

    }

    /// <summary>
    /// Summary of one finished battle; the member comments describe each field.
    /// </summary>
    [Serializable]
    public class BattleResult
    {
        public long dateTime;
        //The position the player recived in this battle
        public int position;
        //Cost in fan points
        public int fanPoints;
        //Player names of the players involved in this battle
        public string[] opponents;
        // Base64 encoded replay data
        public string replay;
    }
    #endregion

    /// <summary>
    /// Asset that maps rarity names and types to their border, banner and plate sprites.
    /// </summary>
    public class RaritySpritesResource : ScriptableObject
    {
        /// <summary>
        /// One rarity entry as edited in the asset.
        /// </summary>
        [Serializable]
        public class Item
        {
            public string name;
            public string description;
            public string type;
            public Sprite borderSprite;
            public Sprite bannerSprite;
            public Sprite plateSprite;
        }

        [SerializeField]
        public string packageID;

        [SerializeField]
        public List<Item> raritiesList;

        /// <summary>
        /// Matches on type first, then falls back to a name match; it returns null when neither
        /// matches. Every entry needs non-null type and name, because Equals is called on them.
        /// </summary>
        public Item Get(string type)
        {
            Item selectedItem = raritiesList.Find(x => x.type.Equals(type));

            if (selectedItem == null)
            {
                selectedItem = GetByName(type);
            }
            return selectedItem;
        }

        /// <summary>
        /// Returns the first entry with an equal name, or null.
        /// </summary>
        public Item GetByName(string name)
        {            
            return raritiesList.Find(x => x.name.Equals(name));
        }

        /// <summary>
        /// Returns the type of the first entry with an equal name, or null when there is none.
        /// </summary>
        public string GetTypeFromName(string name)
        {
            Item item = raritiesList.Find(x => x.name.Equals(name));
            
            if (item!=null)
                return item.type;

            return null;
        }
    }


}
