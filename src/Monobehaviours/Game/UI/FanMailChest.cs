/*
 * Shows one fan-mail chest slot. It loads the player's fan-mail chests into the shared static
 * playerFanMailChests, picks a slot index, and switches the slot between closed-chest, timer,
 * unlock and grey visuals. Start loads from the player cloud and subscribes to "CHEST_CLAIM", so a
 * claim anywhere reloads the list; the JSON-model Init overload fills the same list from a server
 * update. Both Init paths end in initChestStuff, which reads playerFanMailChests at index, so the
 * list must be filled first. Update calls timerCheck each frame and swaps the grey slot for the
 * unlock visual once redeemable is set.
 */
using UnityEngine;
using ES1;
using GameSparks.Api;
using GameSparks.Core;
using UnityEngine.UI;
using TKUtils;
using BestHTTP.Examples;
using System.Collections.Generic;
using DarkArtsStudios.ScreenshotCreator;
using GA.Modules.Chest;
using I2.Loc;
using UnityEngine.SceneManagement;

public class FanMailChest : MonoBase
{
	/// <summary>
	/// Slot in playerFanMailChests that this component displays; both Init methods set it to the
	/// last unopened chest.
	/// </summary>
	protected int index;

	public Text chestCount;
	public Text timerText;

	public Sprite ChestSilver; 
	public Sprite ChestGold;
	public Sprite ChestPlatinum;

	public bool redeemable;

	public GameObject chestObject;
	public Image unityChest;
	public GameObject ChestTimer;
	public GameObject ChestGrey;
	public GameObject Unlock;

    public ChestTimer chestTimer;

	/// <summary>
	/// Static, so every FanMailChest and FanMailChestPopUp instance reads the same list; each Init
	/// replaces it.
	/// </summary>
	public static List<GA.BattleChestItem> playerFanMailChests;
    public GA.BattleChestItem chest;
	public string timerString;
	public double timerSeconds;
	public double timerMinutes;

	/// <summary>
	/// Set by the popup subclass before base.Start, so the popup skips the listener and Init here
	/// and returns early in FreeChestUpdate.
	/// </summary>
	protected bool isChestPopup;

	protected override void Start()
    {

        base.Start();

        // In the tutorial scene or in the popup nothing is loaded, so chest stays unset here.
        if (SceneManager.GetActiveScene().name == "Tutorial" || isChestPopup)
        {
            return;
        }

        AddListener("CHEST_CLAIM", OnOpen);
        Init();
	}

	private void FreeChestUpdate(EventInfo info)
	{
		if(isChestPopup)
		{
			return;
		}

		// The first event argument is a JSON string, which LitJson maps onto ChestUpdateModel.
		string someData = info.Get<string>(0);

		var objectModel = LitJson.JsonMapper.ToObject<ChestModule.ChestUpdateModel> (someData);

		Debug.Log ("Finished the litJSON update");
		Init (objectModel);
	}

	public void Update()
	{
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            return;
        }

        timerCheck(chest);

		if(redeemable && ChestGrey != null && ChestGrey.activeSelf)
			{
				chestObject.SetActive (true);
				ChestTimer.SetActive (false);
				if(Unlock != null)
				{
					Unlock.SetActive (true);
				}
				if(ChestGrey != null)
				{
					ChestGrey.SetActive (false);
				}
			}
		}

	void OnOpen(EventInfo info)
	{
		Init ();
	}

	void initChestStuff()
	{
		if (Unlock != null) {
			Unlock.SetActive (true);
		}

		if(chestCount != null)
		{
			// Uses index before the negative check below, so index -1 shows "0/4" and index 2
			// shows "3/4".
			chestCount.text = string.Empty + (index + 1) + "/4";
		}

		if (index >= 0)
		{
			chest = playerFanMailChests[index];
		} 
		else
		{
			index = 0;
			chest = playerFanMailChests[index];
		}

		if (chest.isOpened) {
			chestObject.SetActive (false);
			if (Unlock != null) {
				Unlock.SetActive (false);
			}
			if (ChestGrey != null) {
				ChestGrey.SetActive (true);
			}
			return;
		}

		timerCheck (chest);
	}

	public void Init(ChestModule.ChestUpdateModel updateInfo)
	{
		playerFanMailChests = updateInfo.chests;

		// Later matches overwrite earlier ones, so chests [opened, closed, closed, opened] give
		// index 2; with no unopened chest, index keeps its previous value.
		for (var i = 0; i < playerFanMailChests.Count; ++i) {
			if (!playerFanMailChests [i].isOpened) {
				index = i;
			}
		}

		initChestStuff ();
	}

    public void Init()
    {
		List<object> fanMailChests = GA.PlayerCloud.GetFanMailChestArray();

		playerFanMailChests = new List<GA.BattleChestItem>();

        for (int i = 0; i < fanMailChests.Count; i++)
        {
			GA.BattleChestItem chest = GA.CloudTools.GetObject<GA.BattleChestItem>((Dictionary<string, object>)fanMailChests[i]);

			if (!chest.isOpened)
			{
                index = i;
			}

			//add it to our FanMail chest list
			playerFanMailChests.Add(chest);
        }

		initChestStuff ();
	}

	public void SetImage()
	{
		// An unknown tier leaves the sprite unchanged.
		if (chest.chestTier == "ChestSilver")
		{
			unityChest.sprite = ChestSilver;
		}
		if (chest.chestTier == "ChestGold")
		{
			unityChest.sprite = ChestGold;
		}
		if (chest.chestTier == "ChestPlatinum")
		{
			unityChest.sprite = ChestPlatinum;
		}
	}

	public void openBattleChestPopUp ()
	{
		Notification.Post ("BUTTON_GROUP_DISABLE", "screenbattle");
		var RT = GetComponent<RectTransform> ();
        var xPos = RT.position.x;

        MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupFanMailChestUnlock", new FanMailChestPopUp.MiniFreeChestBundle(index, xPos, chest));
	}

	public void timerCheck(GA.BattleChestItem chest)
	{
		// An openDateTime of -1 means no unlock has started, so the timer is hidden; otherwise a
		// timerSeconds of zero or less marks the chest redeemable.
		if(chest.openDateTime != -1)
		{
            if (timerSeconds <= 0)
			{
				redeemable = true;
				ChestTimer.SetActive (false);
			}
		}
		else
		{
			ChestTimer.SetActive (false);
		}
    }

}
