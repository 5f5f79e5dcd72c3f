/*
 * Popup for one fan-mail chest. It inherits FanMailChest's fields but gets its slot index, screen
 * x position and chest from a MiniFreeChestBundle passed when the popup opens. From there it
 * either starts an unlock with an "unlockChest" log event or opens the chest with "open_chest",
 * and shows a wait blocker while each request is in flight. Successful responses update the shared
 * playerFanMailChests or the player cloud, then post "CHEST_CLAIM", "CHEST_OPEN" and
 * "CHEST_START_TIMER" so slot components refresh. updateCurrency writes a returned balance into
 * the cloud wallet and broadcasts it.
 */
using UnityEngine;
using ES1;
using GameSparks.Api;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine.UI;
using TKUtils;
using BestHTTP.Examples;
using System.Collections.Generic;
using DarkArtsStudios.ScreenshotCreator;
using GA.UI;
using I2.Loc;

public class FanMailChestPopUp : FanMailChest 
{
    public IconImage divisionIcon;
    public PopupObserver popup;

    /// <summary>
    /// Payload for the popup's open event; it is Serializable so it can also arrive as JSON text
    /// through JsonUtility.
    /// </summary>
    [System.Serializable]
    public class MiniFreeChestBundle
    {
        [SerializeField]
        public int index;
        [SerializeField]
        public float position;
        [SerializeField]
        public GA.BattleChestItem chest;

        public MiniFreeChestBundle(int index, float position, GA.BattleChestItem chest)
        {
            this.index = index;
            this.position = position;
            this.chest = chest;
        }
    }

    protected override void Start()
    {
	    // Must be set before base.Start, which returns early for popups and so neither subscribes
	    // to "CHEST_CLAIM" nor loads chests.
	    isChestPopup = true;
        base.Start();

        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial")
        {
            this.enabled = false;
        }

        // OpenEvent receives the object passed to ShowModalWindow, such as the bundle built in
        // FanMailChest.openBattleChestPopUp.
        popup.onOpenEvent = OpenEvent;
    }

    void OpenEvent(object obj)
    {
        MiniFreeChestBundle fcb = null;

        // The bundle may be JSON text or the bundle object itself; a parse failure logs an error
        // and hides the popup.
        try
        {
            if(obj is string)
            {
                fcb = JsonUtility.FromJson<MiniFreeChestBundle>(obj as string);
            }
            else if (obj is MiniFreeChestBundle)
            {
                fcb = (MiniFreeChestBundle)obj;
            }
        }
        catch
        {
            Debug.LogError("PopupChestUnlock: UnlockBundle failed ");
            popup.element.Hide(false);
        }

        chestPopUpInfo(fcb);
    }

    void chestPopUpInfo (MiniFreeChestBundle info)
    {
        // Stored so later requests and the playerFanMailChests lookup in ProcessResponse use the
        // slot that opened the popup.
        index = info.index;

        setPosition(info.position, index);

        chest = info.chest;

        // For chestDivision 3 the icon code is "division_3".
        string divisionIconCode = string.Format("division_{0}", chest.chestDivision);

        divisionIcon.Init(divisionIconCode, false);
    }

    void setPosition (float xPos, int index)
    {
        // The fourth slot (index 3) is shifted half a unit left, so xPos 2.0 places the popup at
        // 1.5; other slots use xPos unchanged.
        if (index == 3)
        {
            this.gameObject.transform.position = new Vector2(xPos - .5f, this.gameObject.transform.position.y);
        } 
        else
        {
            this.gameObject.transform.position = new Vector2(xPos, this.gameObject.transform.position.y);
        }
    }

    public void updateCurrency(LogEventResponse response, string currency)
    {
        if (!response.HasErrors)
        {
            // The balance key is the currency plus "_balance", e.g. "gold_balance"; for "gem" the
            // wallet key is "gems". Other currencies are read but not stored.
            int balance = response.ScriptData.GetInt(currency + "_balance").Value;
            if (currency == "gold")
            {
                var wallet = GA.PlayerCloud.GetWalletDict();
                wallet["gold"] = balance;

                //Put in Observer event to inform gold of the new amount
                CurrencyItem item = new CurrencyItem();
                item.type = CurrencyType.Gold;
                item.value = balance;
                Notification.Post("CURRENCY_CHANGE", item);
            }
            else if (currency == "gem")
            {
                var wallet = GA.PlayerCloud.GetWalletDict();
                wallet["gems"] = balance;

                //Put in Observer event to inform gems of the new amount
                CurrencyItem item = new CurrencyItem();
                item.type = CurrencyType.Gems;
                item.value = balance;
                Notification.Post("CURRENCY_CHANGE", item);
            }
        }
        else
        {
            Debug.Log("failed to update " + currency);
        }
    }

    public void openBattleChest()
    {
        // A timer at zero or below makes the chest openable here even if Update has not flagged it
        // yet.
        if (timerSeconds <= 0)
        {
            redeemable = true;
        }

        if (redeemable)
        {
            MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(true);
            // The server identifies the chest by slot index and chestType "fanMail"; the response
            // is handled in the callback below.
            new LogEventRequest()
                .SetEventKey("open_chest")
                .SetEventAttribute("auth", "")
                .SetEventAttribute("index", index)
                .SetEventAttribute("chestType", "fanMail")
                .Send((response) =>
                {
                    MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(false);

                    if (!response.HasErrors)
                    {
                        Notification.Post("GAMESPARKS_VERSION_META", response.ScriptData.GetString("meta_version"));
                        Notification.Post("GAMESPARKS_VERSION_CLIENT", response.ScriptData.GetString("client_version"));

                        List<GSData> rds = response.ScriptData.GetGSDataList("rewards");
                        // Without reward data nothing is removed locally and no popup is shown.
                        if (rds == null)
                        {
                            Debug.Log("was null reward data");
                            return;
                        }
                        List<GA.PopupChestUnlock.ChestRewardItem> rewards = GA.PopupChestUnlock.ConvertGSListtoChestList(rds);
						// Removes the claimed chest locally at the same index that was sent to the
						// server.
						GA.PlayerCloud.removeFreeChest(index);

                        MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupChestUnlock", new GA.PopupChestUnlock.UnlockBundle(chest.chestTier, rewards));
                        // FanMailChest slots listen for "CHEST_CLAIM" and reload their chests
                        // through Init.
                        Notification.Post("CHEST_CLAIM", chest.chestTier, rewards.ToArray(), "locked");
                    }
                    else
                    {
                        Notification.Post("GAMESPARKS_ERROR", response);
                    }
                });

            // Runs right after Send, so the popup hides without waiting for the response.
            if (!object.ReferenceEquals(gameObject, null))
            {
                gameObject.GetComponentInChildren<DoozyUI.UIElement>().Hide(false);
            }
        }
    }

    public void unlockBattleChest()
    {
        Debug.Log("clicked unlock battle chest");

        // Only a chest with no unlock started (openDateTime -1) can be unlocked; any other chest
        // returns without a request.
        if (chest.openDateTime != -1)
        {
            return;
        }

        MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(true);
        // Paired with "BUTTON_GROUP_ENABLE" in ProcessResponse, which runs on success and error
        // alike.
        Notification.Post("BUTTON_GROUP_DISABLE", "screenbattle");
         
        new LogEventRequest().SetEventKey("unlockChest")
            .SetEventAttribute("index", index)
            .SetEventAttribute("chestTier", chest.chestTier)
        .SetMaxQueueTimeInSeconds(5)
        .SetMaxResponseTimeInSeconds(5)
        .Send(ProcessResponse);
    }

    private void ProcessResponse(LogEventResponse response)
    {
        MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(false);
        Notification.Post("BUTTON_GROUP_ENABLE", "screenbattle");
        if (!response.HasErrors)
        {
            Notification.Post("GAMESPARKS_VERSION_META", response.ScriptData.GetString("meta_version"));
            Notification.Post("GAMESPARKS_VERSION_CLIENT", response.ScriptData.GetString("client_version"));
            // A missing "success" flag is treated as false, so nothing changes locally.
            bool? ok = response.ScriptData.GetBoolean("success");
            Debug.Log("if ok was " + ok);
            if (ok == null)
            {
                ok = false;
            }

            if (ok.Value)
            {
                double? cdt = response.ScriptData.GetDouble("openDateTime");
                Debug.Log("new open time for chest is " + cdt);
                //fix the open time of chest so that the local couit down is correct
				GA.BattleChestItem myChest = FanMailChest.playerFanMailChests[index];
                myChest.openDateTime = (long)cdt.Value;
                GA.PlayerCloud.SetChest(myChest);

                long chestTime = myChest.GetChestRemainingSeconds();
                int cost = chest.GetGemCostRemaining();
                // Listeners receive the array in this order: tier, "locked", gem cost, remaining
                // seconds, slot index.
                Notification.Post("CHEST_OPEN", new object[] { chest.chestTier, "locked", cost, chestTime, index });
                Notification.Post("CHEST_START_TIMER", index);

                // Reloads the slot from the player cloud, which now holds the updated chest.
                Init();

                // The notification-permission prompt appears only until the preference key has
                // been saved.
                if (!PlayerPrefs.HasKey("pref_setting_notification_enable"))
                {
                    DoozyUI.UIManager.ShowNotification("PopupEnableNotifications", -1, false);
                }

                // Set the callback for the Timer
                MonoSingleton<GameManager>.Get.tryAgainCallback = () =>
                {
                    GA.Social.LocalNotificationManager.SetChestNotification(myChest.id);
                };
            }
        }
        else
        {
            Notification.Post("GAMESPARKS_ERROR", response);
        }
    }
}
