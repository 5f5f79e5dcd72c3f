/*
 * Drives one chest slot on the battle screen, chosen by index into PlayerCloud's battle chest
 * array. Init reloads that chest, hides empty or opened slots, picks the tier sprite and starts
 * the slot's ChestTimer. timerCheck then shows the unlock button, a countdown with a gem price, or
 * the open button. Remaining time is read back from the timerText string at one gem per started 15
 * minutes. Chest events posted by the popup make slots rerun Init, and Update refreshes price
 * colour and button state each frame.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using UnityEngine.SceneManagement;
using GameSparks.Api.Requests;
using GA;
using GA.Modules.Chest;
using GameSparks.Core;
using GA.UI;
using Heyzap;



public class BattleChest : MonoBase
{
	public int index = 0;
	public Text timerText;
	public Image ChestImage;
	public Sprite ChestSilver;
	public Sprite ChestGold;
	public Sprite ChestPlatinum;
	/// <summary>
	/// While true, Update skips timerCheck. Init clears it once this chest has an open time.
	/// </summary>
	public bool locked = true;
	public bool redeemable = false;
	/// <summary>
	/// Set when some chest in the array has a running timer. timerCheck then shows a skip price
	/// instead of the unlock button for a chest without its own timer.
	/// </summary>
	public bool anotherChestCountingDown = false;
	public GameObject unityChest = null;
	public GameObject chestOutline = null;
	public GameObject ChestTimer;
	public GameObject PayToOpenGreenObj;
	public GameObject PayToOpenOpen;
	public GameObject PayToOpenPrice;
	public GameObject Unlock;
	public GameObject PriceText;
	public Text priceText;
	public ChestTimer chestTimer;
	/// <summary>
	/// Static and shared by every slot and the popup. Each Init reloads it from PlayerCloud.
	/// </summary>
	public static List<object> playerBattleChests;
	public BattleChestItem chest;

	public string timerString;
	public double timerSeconds = 0;
	public double timerMinutes = 0;
	public int gemPrice = 0;

	protected override void Start()
	{
		base.Start();

		if (SceneManager.GetActiveScene().name == "Tutorial")
		{
			return;
		}

		priceText = PriceText.GetComponent<Text>();
		AddListener("CHEST_CLAIM", OnOpen);
		AddListener("CHEST_START_TIMER", OnUnlock);
		
		Init(index, PayToOpenOpen, PayToOpenPrice, unityChest, ChestImage);
		AddListener("CHEST_UPDATED",OnUnlock);
		
	}

	public void Update()
	{
		if (SceneManager.GetActiveScene().name == "Tutorial")
		{
			return;
		}
		// Empty price text is skipped because int.Parse would throw on it. Example: 5 gems against
		// a price of "8" turns the text red.
		if (!string.IsNullOrEmpty(priceText.text))
		{
			timerString = timerText.GetComponent<Text>().text;
			if (PlayerCloud.GetCurrency("Gems") < int.Parse(priceText.text))
			{
				priceText.color = new Color(1, 0, 0);
			}
			else
			{
				priceText.color = new Color(1, 1, 1);
			}
		}

		if (!locked)
		{
			timerCheck(chest, timerString, timerSeconds, timerMinutes, timerText, ChestTimer, PriceText,
				PayToOpenOpen, PayToOpenPrice, Unlock, redeemable, locked);
		}
	}

	private void OnOpen(EventInfo info)
	{
		// Only CHEST_CLAIM events with five items carry a slot index, at position 4. Others yield
		// -1, match no slot, and every slot reinitializes.
		int chestIndex = info.Count == 5 ? info.Get<int>(4) : -1;
		if (chestIndex == index)
		{
			if (unityChest != null)
			{
				unityChest.SetActive(false);
			}
			if (chestOutline != null)
			{
				chestOutline.SetActive(true);
			}
		}
		else
		{
			anotherChestCountingDown = false;
			Init(index, PayToOpenOpen, PayToOpenPrice, unityChest, ChestImage);
		}
	}
    
	/// <summary>
	/// Both events carry the chest index first. Every slot swaps the unlock button for a price. The
	/// started slot shows its timer, the others their own remaining gem cost, and then each reruns
	/// Init.
	/// </summary>
	private void OnUnlock(EventInfo info)
	{
		int chestIndex = info.Get<int>(0);
        
		anotherChestCountingDown = true;
		PayToOpenPrice.SetActive(true);
		Unlock.SetActive(false);
		if (chestIndex != index)
		{
			PriceText.GetComponent<Text>().text = chest.GetGemCostRemaining().ToString();
			Init(index, PayToOpenOpen, PayToOpenPrice, unityChest, ChestImage);
		}
		else
		{
			ChestTimer.SetActive(true);
			Init(index, PayToOpenOpen, PayToOpenPrice, unityChest, ChestImage);
		}
	}

	/// <summary>
	/// The opened-chest branch needs a non-null unityChest, so the popup, which passes null, goes
	/// on to timerCheck. timerCheck runs before and after the countdown flags are recomputed, so
	/// the final state uses the new flags.
	/// </summary>
	public void Init(int chestIndex, GameObject PayToOpenOpen, GameObject PayToOpenPrice, GameObject unityChest, Image chestImg)
	{
		playerBattleChests = PlayerCloud.GetBattleChestArray();
		chest = CloudTools.GetObject<BattleChestItem>((Dictionary<string, object>) playerBattleChests[chestIndex]);
		if (chest != null)
		{
			if (chest.isOpened && unityChest != null)
			{
				unityChest.SetActive(false);
				chestOutline.SetActive(true);
				return;
			}
		}
		else
		{
			chestOutline.SetActive(false);
			return;
		}

		timerCheck(chest, timerString, timerSeconds, timerMinutes, timerText, ChestTimer, PriceText,
			PayToOpenOpen, PayToOpenPrice, Unlock, redeemable, locked);
		// The scan includes this chest itself, which is why the flag is cleared just below when
		// this chest is the one counting down.
		foreach (object obj in playerBattleChests)
		{
			BattleChestItem chestItem =
				CloudTools.GetObject<BattleChestItem>((Dictionary<string, object>) obj);
			if (chestItem != null && chestItem.openDateTime != -1)
			{
				anotherChestCountingDown = true;
			}
		}

		if (chest.openDateTime != -1)
		{
			locked = false;
			anotherChestCountingDown = false;
			ChestTimer.SetActive(true);
		}

		SetImage(chestImg);
		PayToOpenOpen.SetActive(false);
		PayToOpenPrice.SetActive(true);
		chestTimer.startChestTimer(chestIndex);
		timerCheck(chest, timerString, timerSeconds, timerMinutes, timerText, ChestTimer, PriceText, PayToOpenOpen, PayToOpenPrice, Unlock, redeemable, locked);
	}


	public void SetImage(Image chestImg)
	{
		if (chest.chestTier == "ChestSilver")
		{
			chestImg.sprite = ChestSilver;
		}
		if (chest.chestTier == "ChestGold")
		{
			chestImg.sprite = ChestGold;
		}
		if (chest.chestTier == "ChestPlatinum")
		{
			chestImg.sprite = ChestPlatinum;
		}
	}

	public void openBattleChestPopUp()
	{
		//grabbing this here before we load up in the new modal window
		timerString = timerText.GetComponent<Text>().text;

		Notification.Post("BUTTON_GROUP_DISABLE", "screenbattle");

		var pos = gameObject.transform.position.x;

		DoozyHelper.Get.ShowModalWindow("PopupMiniChestTimerUnlock",
			new BattleChestPopUp.MiniChestBundle(index, anotherChestCountingDown, pos, timerString));
	}

	/// <summary>
	/// Parses the remaining time as a TimeSpan and charges one gem per started 15 minutes, also
	/// storing the minutes in timerMinutes. Example: "00:40:00" gives ceil(40/15) = 3 gems.
	/// Unparsable or zero time becomes -1 minutes, whose ceiling is not below zero, so the cost is
	/// zero.
	/// </summary>
	public double currentGemCost(string timerString)
	{
		TimeSpan timeString;
		timeString = new TimeSpan();
		var d = TimeSpan.TryParse(timerString, out timeString);
		timerMinutes = timeString.TotalMinutes;
		if (timerMinutes == 0)
		{
			timerMinutes = -1;
		}

		var gemCost = System.Math.Ceiling(timerMinutes / 15);
		if (gemCost < 0)
		{
			gemCost = 0;
		}

		return gemCost;
	}

	/// <summary>
	/// Parameters share names with fields, so assignments here to timerString, timerSeconds and
	/// redeemable change only local copies. PayToOpenGreenObj and anotherChestCountingDown are read
	/// from the fields.
	/// </summary>
	public void timerCheck(BattleChestItem chest, string timerString, double timerSeconds, double timerMinutes, Text timerText, GameObject ChestTimer, GameObject priceText, GameObject PayToOpenOpen, GameObject PayToOpenPrice, GameObject Unlock, bool redeemable, bool locked)
	{
		if (chest.openDateTime != -1)
		{
			Unlock.SetActive(false);
			timerString = timerText.GetComponent<Text>().text;
			try
			{
				timerSeconds = TimeSpan.Parse(timerString).TotalSeconds;
			}
			catch
			{
				return;
			}

			if (PayToOpenGreenObj != null)
			{
				PayToOpenGreenObj.SetActive(true);
			}

			if (timerSeconds <= 0)
			{
				redeemable = true;
				ChestTimer.SetActive(false);
				PayToOpenOpen.SetActive(true);
				PayToOpenPrice.SetActive(false);
				return;
			}

			var gemcost = currentGemCost(timerString);

			// A zero cost clears the price, which also stops Update from parsing it.
			if (gemcost > 0)
			{
				if (priceText.GetComponent<Text>().text != gemcost.ToString())
				{
					priceText.GetComponent<Text>().text = gemcost.ToString();
				}
			}
			else
			{
				priceText.GetComponent<Text>().text = string.Empty;
			}

		}
		else if (!anotherChestCountingDown)
		{
			ChestTimer.SetActive(false);
			Unlock.SetActive(true);
			PayToOpenOpen.SetActive(false);
			PayToOpenPrice.SetActive(false);
		}
		else if (chest.openDateTime == -1)
		{
			Unlock.SetActive(false);
			ChestTimer.SetActive(false);
			if (PayToOpenGreenObj != null)
			{
				PayToOpenGreenObj.SetActive(false);
			}
			PayToOpenPrice.SetActive(true);
			priceText.GetComponent<Text>().text = System.Math.Ceiling(MetaCloud.getChestDefaultTimerHoursByTier(chest.chestTier)*4d).ToString();
		}
		else if (PayToOpenGreenObj != null)
		{
			PayToOpenGreenObj.SetActive(true);
		}
	}
	
}
