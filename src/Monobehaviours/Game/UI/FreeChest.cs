/*
 * Drives the free chest button. The chest count comes from ChestModule.chestGroups["fanMail"], and
 * the button shows either the enabled chest with an "n/4" count or the disabled chest with a
 * countdown timer. Clicking opens "PopupFreeChest" with OpenChest as its callback; OpenChest
 * lowers the shown count at once and then sends an "open_chest" request. Start registers
 * OnChestReceived with ChestModule, so a chest update from the module redraws the count.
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

using System.Linq;
using ArabicSupport;
using I2.Loc;
using PlayFab.ClientModels;
using PlayFab;
using GA.Modules.Chest;

public class FreeChest : MonoBase
{
    private const string FREE_CHEST_CODE = "fanMail";

    public GameObject enabledChest;

	public GameObject disabledChest;

	public Text chestCountText;

    public ChestTimer timer;
	public GameObject timerObject;

    protected override void Start()
    {
        base.Start();

        // Plain assignment, so this handler replaces any callback set before it.
        ChestModule.freeChestUpdate = OnChestReceived;

        // The count is the last filled index plus one.
        updateChestObjectState(getChestIndex() + 1);
    }

    public void OnChestClicked()
    {
        // With no filled chest slot, the popup is not opened.
        if (getChestIndex() < 0)
        {
            return;
        }

        var RT = GetComponent<RectTransform>();
        var xPos = RT.position.x;

        MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupFreeChest", new FreeChestPopup.FreeChestBundle(OpenChest, xPos));
    }

	/// <summary>
	/// Returns the last index whose tier is not "none", or -1 when the group is null or every entry
	/// is "none"; tiers [wood, wood, none, none] return 1, which is shown as "2/4".
	/// </summary>
	private int getChestIndex()
	{
        var chestGroups = ChestModule.chestGroups;

        var chestGroup = chestGroups[FREE_CHEST_CODE];

        if (chestGroup == null)
        {
            return -1;
        }

        return chestGroup.FindLastIndex( x => x.chestTier != "none" );
    }

    private void SendChestOpened()
    {
        MonoSingleton<GA.UI.UIDoozyBlockerController>.Get.PopupWaitShow(true);

        // getChestIndex is read again here, before any server update, so the request names the
        // last filled slot.
        new LogEventRequest()
         .SetEventKey("open_chest")
         .SetEventAttribute("index", getChestIndex())
         .SetEventAttribute("chestType", FREE_CHEST_CODE)
         .SetEventAttribute("useGems", 0)
         .Send((response) =>
         {
             MonoSingleton<GA.UI.UIDoozyBlockerController>.Get.PopupWaitShow(false);

             if (!response.HasErrors)
             {
                 Notification.Post("GAMESPARKS_VERSION_META", response.ScriptData.GetString("meta_version"));
                 Notification.Post("GAMESPARKS_VERSION_CLIENT", response.ScriptData.GetString("client_version"));

                 List<GSData> rds = response.ScriptData.GetGSDataList("rewards");

                 List<GA.PopupChestUnlock.ChestRewardItem> rewards = new List<GA.PopupChestUnlock.ChestRewardItem>();
                 if (rds != null)
                 {
                     rewards = GA.PopupChestUnlock.ConvertGSListtoChestList(rds);
                 }

                 // Posted even when no rewards came back; only the unlock popup depends on rewards
                 // being non-empty.
                 Notification.Post("CHEST_CLAIM", "ChestWood", rewards.ToArray(), "locked");

                 if (rewards.Count == 0)
                 {
                     Debug.Log("FreeChest: Reward data was NULL");
                     return;
                 }
                 
                 MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupChestUnlock", new GA.PopupChestUnlock.UnlockBundle("ChestWood", rewards));
             }
             else
             {
                 Notification.Post("GAMESPARKS_ERROR", response);
             }
         });
    }

    void OnChestReceived()
    {
        Debug.Log("Ran chest received");
        updateChestObjectState( getChestIndex() + 1 );
    }

    void OpenChest()
    {
        // Passes the index rather than index + 1, so the display drops by one ahead of the server:
        // index 1 shows "1/4", and index 0 disables the chest and starts the timer.
        updateChestObjectState(getChestIndex());
        SendChestOpened();
    }

    void updateChestObjectState(int chestCount)
    {
        if (chestCount <= 0)
        {
            disableChest();
        }
        else
        {
            enableChest();
            setChestCountText(chestCount);
        }
    }

    void initializeChestTimer()
    {
        timerObject.SetActive(true);
        // The countdown starts from ChestModule.lastFreeChestTimeUTC.
        timer.startFreeChestTimer(ChestModule.lastFreeChestTimeUTC);
    }

    void hideChestTimer()
    {
        timerObject.SetActive(false);
    }

    void setChestCountText(int chestCount)
    {
        chestCountText.text = string.Empty + chestCount + "/4";
    }

    void disableChest()
    {
        disabledChest.SetActive(true);
        enabledChest.SetActive(false);
        initializeChestTimer();
    }

    void enableChest()
    {
        disabledChest.SetActive(false);
        enabledChest.SetActive(true);
        hideChestTimer();
    }
}
