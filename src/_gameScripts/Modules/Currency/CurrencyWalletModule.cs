/*
 * Holds the player's currency balances in one static dictionary keyed by currency name. A
 * data_update_currencywallet notification replaces the dictionary from JSON, calls updateCallback,
 * and posts a CURRENCY_CHANGE for each entry. GetCurrency returns -1 when the wallet is not loaded
 * yet or the currency is unknown. SetCurrency and AddCurrency change only the local copy, and only
 * for keys the update already contained.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using Prirofen.Gamesparks;
using GameSparks.Api.Responses;
using GA.LitJson;
using System.Collections.Generic;
using System;
using System.Linq;
using GA;

namespace GA.Modules.Currency
{
	public class CurrencyWalletModule : MonoBase
	{
		public const string DATA_UPDATE_CURRENCYWALLET = "data_update_currencywallet";
		static Dictionary<string, int> walletItems;

		protected override void Start ()
		{
			base.Start ();
			
			AddListener (DATA_UPDATE_CURRENCYWALLET, DataUpdate);
		}

		private static void DataUpdate (EventInfo info)
		{		
			string jsonWallet = info.Get<string> (0);
			// The whole wallet is replaced, so keys missing from the new JSON disappear.
			walletItems = JsonMapper.ToObject<Dictionary<string, int>> (jsonWallet);

			if (updateCallback != null) {
				updateCallback ();
			}

			foreach (KeyValuePair<string, int> kvp in walletItems) {
				// Keys other than gems and gold are reported as Cash.
				CurrencyType type = CurrencyType.Cash;
				switch (kvp.Key) {
				case "gems":
					type = CurrencyType.Gems;
					break;
				case "gold":
					type = CurrencyType.Gold;
					break;
				}

				Notification.Post ("CURRENCY_CHANGE", new CurrencyItem (type , kvp.Value));
			}
		}

		public static int GetCurrency (CurrencyType type)
		{
			// Before the first data update there is no wallet. This case is logged as critical and
			// -1 is returned.
			if (walletItems == null) {
				Trace.Instance.Log(traceType.kCritical, "CurrencyError", string.Format("CurrencyWalletModule: walletItems are not defined. version[{0}]", MonoSingleton<GameManager>.Get.clientVersion));
				Trace.Instance.SendLog();

				return -1;
			}
			
			string curKey = "gold";
			switch (type) {
			case CurrencyType.Gems:
				{
					curKey = "gems";
				}
				break;

			case CurrencyType.Gold: 
				{
					curKey = "gold";
				}
				break;
			default:
				{
					// Only Gems and Gold can be read; any other type gives -1.
					return -1;
				}
			}
			
			if (walletItems.ContainsKey (curKey)) {
				return walletItems [curKey];
			}
			
			Debug.LogErrorFormat("Unable to get currency {0} from [{1}]", curKey, JsonUtility.ToJson(walletItems));
			return -1;			
		}
		
		public static void SetCurrency (CurrencyType type, int amount)
		{
			// The key is the enum name in lower case, so Gems becomes "gems". Types without a
			// matching key are ignored, and the wallet must already be loaded.
			string tType = type.ToString ().ToLowerInvariant ();
			
			if (walletItems.ContainsKey (tType)) {
				walletItems [tType] = amount;
			}

		}
		
		public static void AddCurrency (CurrencyType type, int amount)
		{
			GetObjectCheck ();
			
			string tType = type.ToString ().ToLowerInvariant ();
			
			if (walletItems.ContainsKey (tType)) {
				walletItems [tType] += amount;
			}
			
		}
		
		private static void GetObjectCheck ()
		{
		}

		public static Action updateCallback = null;

	}
}
