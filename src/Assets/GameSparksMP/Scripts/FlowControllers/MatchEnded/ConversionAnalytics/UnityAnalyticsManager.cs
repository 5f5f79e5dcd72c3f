/*
 * Sends the game's analytics to Unity Analytics. Each event method takes an event name and a data
 * object, copies chosen fields into a dictionary whose keys become the event's parameter names,
 * and calls Analytics.CustomEvent. Several methods first write the same values to the Unity log.
 * MatchEndEvent1 to MatchEndEvent6 receive payloads filled by UnityAnalyticsJsonParser.
 * UnityIAPVerifiedEvent reports a purchase by reading a store receipt and calling
 * Analytics.Transaction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using GA;

public class UnityAnalyticsManager : MonoSingleton<UnityAnalyticsManager> {
		
	public bool DebugMode = true;

    /// <summary>
    /// Reports flow, source and the three current balances. Only the values placed in the
    /// dictionary are sent.
    /// </summary>
    public void ChestCaptureEvent(string eventName, AnalyticObjects.ua_chestCapture data){
        Debug.Log(string.Format("flow: {0}, source: {1}, current_gems:{2}, current_prestige:{3}, current_gold{4}",
            data.flow, data.source, data.current_gems, data.current_prestige, data.current_gold));
        UnityEngine.Analytics.Analytics.CustomEvent(
            eventName,
            new Dictionary<string, object>
            {
                { "flow", data.flow },
                { "source", data.source },
                { "current_gold", data.current_gold },
                { "current_gems", data.current_gems },
                { "current_prestige", data.current_prestige },
            }
        );
    }

    /// <summary>
    /// Sends the ad ticket along with source and the three current balances.
    /// </summary>
    public void AdEvent(string eventName, AnalyticObjects.ua_ad data){
        Debug.Log(string.Format("UA-AdEvent: adticket: {0}, source: {1}, current_gems:{2}, current_prestige:{3}, current_gold{4}",
            data.ad_ticket, data.source, data.current_gems, data.current_prestige, data.current_gold));

        UnityEngine.Analytics.Analytics.CustomEvent(
            eventName,
            new Dictionary<string, object>
            {
                { "ad_ticket", data.ad_ticket },
                { "current_gold", data.current_gold },
                { "current_gems", data.current_gems },
                { "current_prestige", data.current_prestige },
                { "source", data.source },
            }
        );
    }

    /// <summary>
    /// Sends only the step id.
    /// </summary>
    public void TutorialEvent(string eventName, AnalyticObjects.ua_tutorial data){
        UnityEngine.Analytics.Analytics.CustomEvent(
            eventName,
            new Dictionary<string, object>
            {
                { "step_id", data.step_id }
            }
        );
    }

    public void ScreenEvent(string eventName, AnalyticObjects.ua_screen data){
        // This one screen id is reported under a different name, and every other id is sent
        // unchanged.
        if (data.screen_id == "screen_battle_show")
        {
            data.screen_id = "mainmenu_battle";
        }
        Debug.Log(string.Format("screeen_id {0}, curren_gold{1}, current_gems{2}, current_prestige{3}",
            data.screen_id, data.current_gold, data.current_gems, data.current_prestige));
        UnityEngine.Analytics.Analytics.CustomEvent(
            eventName,
            new Dictionary<string, object>
            {
                { "screen_id", data.screen_id },
                { "current_gold", data.current_gold },
                { "current_gems", data.current_gems },
                { "current_prestige", data.current_prestige },
            }
        );
    }

    /// <summary>
    /// Sends the upgraded mount's id and level with the three current balances.
    /// </summary>
    public void UpgradeEvent(string eventName, AnalyticObjects.ua_upgrade data){
        UnityEngine.Analytics.Analytics.CustomEvent(
            eventName,
            new Dictionary<string, object>
            {
                { "mount_id", data.mount_id },
                { "mount_level", data.mount_level },
                { "current_gold", data.current_gold },
                { "current_gems", data.current_gems },
                { "current_prestige", data.current_prestige }
            }
        );
    }

    /// <summary>
    /// Sends quantities of each currency, along with potions and mounts, plus source, flow and
    /// balances. The log line leaves out quantity_potions and the balances.
    /// </summary>
    public void CurrencyflowEvent(string eventName, AnalyticObjects.ua_currencyflow data){
        Debug.Log(string.Format("CurrencyflowEvent-UA--> source:{0}, flow:{1}, gemsAcquried:{2}, goldAcquired:{3}, mountsAcquied:{4}",
            data.source, data.flow, data.quantity_gems, data.quantity_gold, data.quantity_mounts));
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, 
            new Dictionary<string, object>
            {  {"quantity_potions", data.quantity_potions },
                { "quantity_mounts", data.quantity_mounts },
                { "quantity_gold", data.quantity_gold },
                { "quantity_gems", data.quantity_gems },
                { "source", data.source },
                { "flow", data.flow },
                { "current_gold", data.current_gold },
                { "current_gems", data.current_gems },
                { "current_prestige", data.current_prestige }
            }
        );
    }

	/// <summary>
	/// Keys are sent exactly as written, so editing a key string changes the parameter name
	/// reported for every later event.
	/// </summary>
	public void MatchEndEvent1(string eventName, AnalyticObjects.ua_match_end1 data){
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, 
			new Dictionary<string, object>
			{  
				{ "kills", data.kills }, 
				{ "max_kills", data.max_kills }, 
				{ "max_kills_mount", data.max_kills_mount }, 
				{ "deaths", data.deaths }, 
				{ "max_deaths", data.max_deaths }, 
				{ "max_deaths_mount", data.max_deaths_mount },
				{ "positiom", data.position },
				{ "time_for_battle", data.time_for_battle},
				{ "match_id", data.match_id},
                {"match_type", data.match_type}
			}
		);
	}

	/// <summary>
	/// One "mount:potion" text per mount slot. Slots for mounts not used in the match keep whatever
	/// default the payload type gives them.
	/// </summary>
	public void MatchEndEvent2(string eventName, AnalyticObjects.ua_match_end2 data){
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, 
			new Dictionary<string, object>
			{  
				{ "mount_item_1", data.mount_item_1 }, 
				{ "mount_item_2", data.mount_item_2 }, 
				{ "mount_item_3", data.mount_item_3 }, 
				{ "mount_item_4", data.mount_item_4 }, 
				{ "mount_item_5", data.mount_item_5 },
				{ "mount_item_6", data.mount_item_6 },
				{ "mount_item_7", data.mount_item_7 },
				{ "mount_item_8", data.mount_item_8},
				{ "mount_item_9", data.mount_item_9},
				{ "match_id", data.match_id}
			}

		);
	}

	/// <summary>
	/// Instance counts per mount, matched to the nine slots by mount id.
	/// </summary>
	public void MatchEndEvent3(string eventName, AnalyticObjects.ua_match_end3 data){
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, 
			new Dictionary<string, object>
			{  
				{ "mount_item_1_freq", data.mount_item_1_freq }, 
				{ "mount_item_2_freq", data.mount_item_2_freq }, 
				{ "mount_item_3_freq", data.mount_item_3_freq }, 
				{ "mount_item_4_freq", data.mount_item_4_freq }, 
				{ "mount_item_5_freq", data.mount_item_5_freq },
				{ "mount_item_6_freq", data.mount_item_6_freq },
				{ "mount_item_7_freq", data.mount_item_7_freq },
				{ "mount_item_8_freq", data.mount_item_8_freq},
				{ "mount_item_9_freq", data.mount_item_9_freq},
				{ "match_id", data.match_id}
			}

		);
	}

	/// <summary>
	/// Mount levels by position in the report's mount_level list, with 0 for missing positions.
	/// </summary>
	public void MatchEndEvent4(string eventName, AnalyticObjects.ua_match_end4 data){
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, 
			new Dictionary<string, object>
			{  
				{ "mount_level_1", data.mount_level_1 }, 
				{ "mount_level_2", data.mount_level_2 }, 
				{ "mount_level_3", data.mount_level_3 }, 
				{ "mount_level_4", data.mount_level_4 }, 
				{ "mount_level_5", data.mount_level_5 },
				{ "mount_level_6", data.mount_level_6 },
				{ "mount_level_7", data.mount_level_7 },
				{ "mount_level_8", data.mount_level_8 },
				{ "mount_level_9", data.mount_level_9 },
				{ "match_id", data.match_id}
			}

		);
	}

	/// <summary>
	/// Summed potion-use counts per mount.
	/// </summary>
	public void MatchEndEvent5(string eventName, AnalyticObjects.ua_match_end5 data){
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, 
			new Dictionary<string, object>
			{  
				{ "item_use_mount1", data.item_use_mount1 }, 
				{ "item_use_mount2", data.item_use_mount2 }, 
				{ "item_use_mount3", data.item_use_mount3 }, 
				{ "item_use_mount4", data.item_use_mount4 }, 
				{ "item_use_mount5", data.item_use_mount5 },
				{ "item_use_mount6", data.item_use_mount6 },
				{ "item_use_mount7", data.item_use_mount7 },
				{ "item_use_mount8", data.item_use_mount8 },
				{ "item_use_mount9", data.item_use_mount9 },
				{ "match_id", data.match_id}
			}

		);
	}

	/// <summary>
	/// Mount ids in order of first use, with 0 after the last mount used.
	/// </summary>
	public void MatchEndEvent6(string eventName, AnalyticObjects.ua_match_end6 data){
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, 
			new Dictionary<string, object>
			{  
				{ "mount1_used", data.mount1_used }, 
				{ "mount2_used", data.mount2_used }, 
				{ "mount3_used", data.mount3_used }, 
				{ "mount4_used", data.mount4_used }, 
				{ "mount5_used", data.mount5_used },
				{ "mount6_used", data.mount6_used },
				{ "mount7_used", data.mount7_used },
				{ "mount8_used", data.mount8_used },
				{ "mount9_used", data.mount9_used },
				{ "match_id", data.match_id}
			}

		);
	}

	/// <summary>
	/// The receipt is JSON whose Payload field is itself a JSON string holding json and signature,
	/// so it is parsed in two steps. JsonUtility fills public fields by name, and any field absent
	/// from the text keeps its string.Empty default. The item's cost is converted to decimal for
	/// Analytics.Transaction.
	/// </summary>
	public void UnityIAPVerifiedEvent(StoreItemModel item,string reciept) {
		// parse receipts
		var googleUnityIAPReceipt = JsonUtility.FromJson<GoogleUnityIAPReceipt>(reciept);
		var payloadWrapper = JsonUtility.FromJson<GoogleUnityIAPPayload>(googleUnityIAPReceipt.Payload);
		Analytics.Transaction(item.id, (decimal)item.cost, item.currency_type, payloadWrapper.json, payloadWrapper.signature);

	}

	/// <summary>
	/// These exist only as JsonUtility targets, so each field name must match its JSON key exactly,
	/// including case.
	/// </summary>
	private class GoogleUnityIAPPayload {
		public string json = string.Empty;
		public string signature = string.Empty;
	}

	private class GoogleUnityIAPReceipt {
		public string Store = string.Empty;
		public string TransactionID = string.Empty;
		public string Payload = string.Empty;
	}

}
