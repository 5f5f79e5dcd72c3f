/*
 * Holds the player's data in static fields. ImportEntirePackage deserializes the "bundle" of a
 * server log-event response into pdo, and the static accessors that read pdo throw a
 * NullReferenceException if called before that import. Mount level data lives separately in mdo,
 * filled wholesale by UpdatePlayerMountLevelData or entry by entry by SetMountLevelItem. Currency
 * goes through GetCurrency and SetCurrency, with AddCurrency composing them, and the ads ticket is
 * stored as a tag rather than a wallet field. Prestige ranks come from a threshold table in
 * MetaCloud.gs_mdo.
 */
using System.Collections.Generic;

using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GA
{
	public class PlayerCloudImproved
	{
		public const string DICTKEY_TEMPLATE = "t";

		public const string DICTKEY_PLAYERID = "_id";
		public const string DICTKEY_DATAVERSION = "_dataVersion";
		public const string DICTKEY_INFOITEM = "infoItem";
		public const string DICTKEY_WALLET = "wallet";
		public const string DICTKEY_MOUNTS = "mounts";
		public const string DICTKEY_ITEMS = "inventoryList";


		public const string DICTKEY_GEMS = "gems";
		public const string DICTKEY_GOLD = "gold";
		public const string DICTKEY_PRESTIGE = "prestige";

		public const string DICTKEY_BATTLEMETRIC = "battleMetric";
		public const string DICTKEY_BATTLEMETRICPOWER = "power";

		public const string DICTKEY_FANMAIL = "fanMail";
		public const string DICTKEY_BATTLECHEST = "battleChest";
		public const string DICTKEY_AVATAR = "avatar";

		public const string DICTKEY_STOREMODULE = "storeModule";
		public const string DICTKEY_INVENTORYMODULE = "inventoryModule";
		public const string DICTKEY_BUFFSCOLLECTED = "buffsCollected";

		private static PlayerDataObject pdo;
		public static GSData gs_pdo;
		public static List<MountLevelData> mdo;
		public static bool isReady = false;

		private static Wallet _currencyWallet;

		/// <summary>
		/// Deserializes the bundle's JSON with LitJson into pdo, logs it back as JSON, then keeps
		/// the raw GSData too; isReady is set last, so a true value means both copies exist.
		/// </summary>
		public void ImportEntirePackage(LogEventResponse response)
		{
			var json = response.ScriptData.GetGSData("bundle").JSON;
			pdo = LitJson.JsonMapper.ToObject<PlayerDataObject>(json);
			Debug.Log("DeserializeTest: " + LitJson.JsonMapper.ToJson(pdo));
			gs_pdo = response.ScriptData.GetGSData("bundle");
			isReady = true;
		}
		public static string GetPlayerID()
		{
			return pdo._id;
		}
		public static string GetDataVersion ()
		{
			return pdo._dataVersion;
		}

		private Prirofen.Gamesparks.Modules.Inventory.InventoryModule _inventoryModule;

		public void SetDisplayName(string displayName)
		{
			GSAccount.SetDisplayName(displayName);
		}
		public static PlayerInfoItem GetInfo()
		{
			return pdo.infoItem;
		}
		/// <summary>
		/// Caches pdo.wallet on the first read that finds it non-null; that cached reference is
		/// kept after later imports, while GetCurrency and SetCurrency read pdo.wallet directly.
		/// </summary>
		public static Wallet CurrencyWallet
		{
			get
			{
				if( _currencyWallet == null )
				{
					_currencyWallet = pdo.wallet;
				}
				return _currencyWallet;
			}
		}
		public static Prirofen.Gamesparks.Modules.Inventory.InventoryModule Inventory
		{
			get
			{
				return null;
			}
		}

		public Prirofen.Gamesparks.Modules.Inventory.InventoryModule GetInventory()
		{
			return PlayerCloud.Inventory;
		}
		public static Dictionary<string, MountItem> GetMountsDictionary()
		{
			return pdo.mounts;
		}
		public static MountItem GetMount(string type)
		{
			if(pdo.mounts.ContainsKey(type))
			{
				return pdo.mounts[type];
			}
			return null;
		}

		public static MountItem GetMountItem(string type)
		{
			if(pdo.mounts.ContainsKey(type))
			{
				return pdo.mounts[type];
			}
			return null;
		}
			
		public static List<BattleChestItem>GetBattleChestArray()
		{
			return pdo.battleChest;
		}
		public static Prirofen.Gamesparks.Modules.League.LeagueModule.LeagueDataModel GetLeagueModuleInfo()
		{	
			Debug.Log(JsonUtility.ToJson(pdo));
			Debug.Log(JsonUtility.ToJson(pdo.leagueModule));
			return pdo.leagueModule;
		}
		public static Dictionary<string,object> GetBattleMetricDict()
		{
			return FindDict(DICTKEY_BATTLEMETRIC);
		}
		public static Dictionary<string,object> GetBattleBuffUseDict()
		{
			return FindDict(DICTKEY_BUFFSCOLLECTED);
		}

		public static Dictionary<string,object> FindDict(string name)
		{
			return null;
		}

		public static PrestigeItem GetPrestigeItem(string prestigeType)
		{
			if(pdo.prestigeWallet.ContainsKey(prestigeType))
			{
				return pdo.prestigeWallet[prestigeType];
			}
			return null;
		}
		public static Dictionary<string,object> GetPrestigeWalletDict()
		{
			return FindDict("prestigeWallet");
		}
		public static void SetStoreGroup(string type, StoreGroupModel store)
		{			
			Dictionary<string,object> root = FindDict(DICTKEY_STOREMODULE);
			if(root == null)
			{
				return;
			}
			root[type] = store;
		}
		public static StoreGroupModel GetStoreGroup(string type)
		{
			Dictionary<string,object> root = FindDict(DICTKEY_STOREMODULE);
			if(root == null)
			{
				return null;
			}
			if(root.ContainsKey(type))
			{			
				// The stored object is round-tripped through JsonUtility to turn whatever sits
				// under the key into a StoreGroupModel.
				object retVal = JsonUtility.FromJson<StoreGroupModel>(JsonUtility.ToJson(root[type]));
				if(retVal != null)
				{
					return (StoreGroupModel)retVal;
				}

			}
			return null;
		}

		public static void AddMountXP(string mountId, int xp)
		{
			// Throws KeyNotFoundException when mountId is not in pdo.mounts, unlike GetMount which
			// returns null.
			pdo.mounts[mountId].xp += xp;
		}

		public static int GetCurrency(string type)
		{
			// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
			// not a CurrencyType member.
			var ct = (CurrencyType)System.Enum.Parse(typeof(CurrencyType), type);
			return GetCurrency(ct);
		}

		public static int GetCurrency(CurrencyType type)
		{
			Wallet wallet = pdo.wallet;
			PlayerInfoItem infoItem = GetInfo();
			// Read before the null check, so pdo.prestigeWallet must exist even when only gems or
			// gold are asked for. A result of -1 marks missing data and is also returned for any
			// type without a case below.
			int ffaVal = GetPrestigeCurrentForFreeForAll();

			if(wallet == null || infoItem == null)
			{			
				return -1;
			}
			int retVal = -1;
			switch(type)
			{
			case CurrencyType.Gems:
				retVal = wallet.gems;
				break;
			case CurrencyType.Gold:
				retVal = wallet.gold;
				break;
			case CurrencyType.PrestigeFreeForAll:
				retVal = ffaVal;
				break;

			case CurrencyType.AdsTicket:
				// Counts 1 while the tag exists and 0 otherwise, so the ticket balance never
				// exceeds one.
				retVal = NewTagger.HasTag("tags_rewards", "AdsTicket") ? 1 : 0;
				break;
			default:
				break; 
			}
			return retVal;
		}

		/// <summary>
		/// Returns amount as given; types without a case here, such as PrestigeFreeForAll, are not
		/// stored anywhere.
		/// </summary>
		public static int SetCurrency(CurrencyType type, int amount)
		{
			switch(type)
			{
			case CurrencyType.Gems:
				pdo.wallet.gems = amount;
				break;
			case CurrencyType.Gold:
				pdo.wallet.gold = amount;
				break; 

			case CurrencyType.AdsTicket:
				// Any positive amount sets the single tag and zero or less consumes it, so 3
				// tickets store the same as 1.
				if(amount > 0)
				{
					NewTagger.SetTag("tags_rewards", "AdsTicket");
				}
				else
				{
					NewTagger.ConsumeTag("tags_rewards", "AdsTicket");
				}
				break;
			default:
				break; 
			}
			return amount;
		}

		public static int AddCurrency(CurrencyType type, int amount)
		{
			// Example: with gold 50, adding 20 stores and returns 70; with 1 ads ticket, adding -1
			// gives 0 and consumes the tag. A -1 from missing data is added to as if it were a
			// balance.
			int newAmount = GetCurrency(type) + amount;
			return SetCurrency(type, newAmount);
		}

		public static int GetPrestigeCurrent(string prestigeType)
		{
			PrestigeItem pitem = GetPrestigeItem(prestigeType);
			if(pitem != null)
			{
				return pitem.prestige;
			}
			return -1;
		}

		public static int GetPrestigeCurrent(kGameMode mode)
		{
			string gameModeKey = GameMode.GetGameModeKey(mode);
			return GetPrestigeCurrent(gameModeKey);
		}

		public static int GetPrestigeCurrentForFreeForAll()
		{
			return GetPrestigeCurrent("free_for_all");
		}

		public static void SetPrestige(string prestigeType, int amount)
		{
			Dictionary<string,object> root = GetPrestigeWalletDict();
			if(root != null)
			{
				// The entry must already be a Dictionary<string,object>; a missing key throws
				// KeyNotFoundException and another type throws InvalidCastException.
				Dictionary<string,object> prestigeData = (Dictionary<string, object>)root[prestigeType];
				prestigeData[DICTKEY_PRESTIGE] = amount;
				Debug.Log("PlayerCloud: player prestige changed to " + prestigeData[DICTKEY_PRESTIGE]);
			}
		}

		public static void SetPrestigeDelta(string prestigeType, int amount)
		{
			Dictionary<string,object> root = GetPrestigeWalletDict();
			if(root != null)
			{
				Dictionary<string,object> prestigeData = (Dictionary<string, object>)root[prestigeType];
				// Writes under "difference", leaving the stored prestige value untouched.
				prestigeData["difference"] = amount;
				Debug.Log("PlayerCloud: player prestige changed to " + prestigeData["difference"]);
			}
		}

		public static int GetPrestigeCurrentRank(string prestigeType)
		{
			return GetPrestigeRankFor(prestigeType, GetPrestigeCurrent(prestigeType));
		}
		/// <summary>
		/// Rank is the index of the first threshold strictly greater than amount. Example: table
		/// [100, 250, 500] and amount 300 gives 2, as does 250; 600 passes every threshold and
		/// gives 3; the -1 from a missing prestige entry gives 0.
		/// </summary>
		public static int GetPrestigeRankFor(string prestigeType, int amount)
		{
			int prestige = amount;
			List<int> rankNum = MetaCloud.gs_mdo.GetIntList("prestige_table");
			if(rankNum == null)
			{
				Debug.LogError("Prestige Table Rank numbers are missing from the cloud information)");
				return 0;
			}
			for(var i=0; i<rankNum.Count; i++)
			{
				if(rankNum[i] > prestige)
				{
					return i;
				}
			}
			return rankNum.Count;
		}

		public static BattleChestItem GetChest(int index)
		{	
			return pdo.battleChest[index];
		}
		public static void SetChest(BattleChestItem chest)
		{
			// chest.id serves as the list index; an id at or past Count appends, so id 5 with 2
			// chests lands at index 2, not 5.
			int index = chest.id;
			if(pdo.battleChest.Count <= index)
			{
				pdo.battleChest.Add(chest);
			}
			else
			{
				pdo.battleChest[index] = chest;
			}
		}
		public static void SetChestFromJSON(int index, string json)
		{
			// Same append-or-replace rule by index, except a negative index changes nothing.
			if(pdo.battleChest.Count <= index)
			{
				pdo.battleChest.Add(JsonUtility.FromJson<BattleChestItem>(json));
			}
			else if(index >= 0 && index < pdo.battleChest.Count)
			{
				pdo.battleChest[index] = JsonUtility.FromJson<BattleChestItem>(json);
			}
		}
		static void SortChests(List<Object> chests)
		{
		}

		public static void removeChest(int index)
		{
			Debug.Log("removeChest: chest was removed at index " + index);
			// The chest is cleared through its own Clear call, not removed from the list, so Count
			// and later indices stay the same.
			pdo.battleChest[index].Clear();
		}

		public static int GetPrestigeNextAmount(string prestigeType)
		{
			return MetaCloud.GetPrestigeNextAmount(GetPrestigeCurrentRank(prestigeType));
		}

		public static string GetPrestigeCurrentRankName(string prestigeType)
		{
			return MetaCloud.GetPrestigeRankName(GetPrestigeCurrentRank(prestigeType));
		}

		public static void SetMountItem(MountItem mount)
		{
			// Inserts or replaces keyed by mount.type, so the dictionary key matches the mount's
			// type.
			if(pdo.mounts.ContainsKey(mount.type))
			{
				pdo.mounts[mount.type] = mount;
			}
			else
			{
				pdo.mounts.Add(mount.type, mount);
			}
		}

		public static void SetMountLevelItem(MountLevelData mount)
		{
			// Creates mdo on first use; the entry with the same name is then replaced, or a new
			// one appended.
			if( mdo == null )
				mdo = new List<MountLevelData>();
			
			int index = mdo.FindIndex(x => x.name.Equals(mount.name));
			if(index >= 0)
			{
				mdo[index] = mount;
			}
			else
			{
				mdo.Add(mount);
			}
		}
		/// <summary>
		/// Calls server event retrieve_mount_level_data with a 5-second limit, marked durable. On
		/// success mdo is rebuilt from scratch, dropping entries added earlier by
		/// SetMountLevelItem; on error mdo is left as is and a GAMESPARKS_ERROR notification is
		/// posted. The callback, if given, runs in both cases with the raw response.
		/// </summary>
		public static void UpdatePlayerMountLevelData(System.Action<LogEventResponse> callback)
		{
			new LogEventRequest().SetEventKey("retrieve_mount_level_data")
				.SetMaxResponseTimeInSeconds(5)
				.SetDurable(true)
				.Send((response) => { 				
					if (!response.HasErrors)
					{
						List<GSData> mountListData = response.ScriptData.GetGSDataList ("mount_level_data");
						mdo = new List<MountLevelData>();
						for (int i = 0; i < mountListData.Count; i++)
						{
							mdo.Add (JsonUtility.FromJson<MountLevelData> (mountListData [i].JSON));
						}
					}
					else 
					{		
						Notification.Post("GAMESPARKS_ERROR", response);
					}
					if(callback != null) callback(response);
				});
		}	
		public static MountLevelData getMountLevelData(string type)
		{
			// Matches type against each entry's name; mdo must already exist, and null is returned
			// when nothing matches.
			int index = mdo.FindIndex(x => x.name.Equals(type));
			MountLevelData match = index >= 0 ? mdo[index] : null;
			return match;
		}	

	}
}
