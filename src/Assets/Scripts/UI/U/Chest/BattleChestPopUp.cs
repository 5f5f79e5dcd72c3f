/*
 * A popup that reuses BattleChest's slot logic for the chest picked on the battle screen and
 * offers the actions on it. When opened, it takes a MiniChestBundle, copies the slot's index,
 * countdown flag and timer text, and moves to the slot's x position. It then reruns Init and sets
 * the division icon and advance button. Unlocking, paying gems, opening a finished chest and
 * shortening the timer after a rewarded video each send a GameSparks LogEventRequest. The response
 * updates PlayerCloud and posts CHEST_* notifications that the slots handle to refresh themselves.
 */
using System.Collections.Generic;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using UnityEngine.SceneManagement;
using GameSparks.Api.Requests;
using GA;
using GA.UI;
using GameSparks.Core;
using Heyzap;

public class BattleChestPopUp : BattleChest
{

	public IconImage divisionIcon;
	
	public PopupObserver popup;
	
	public GameObject AdvanceButton;
	public Text AdvanceText;

	/// <summary>
	/// Serializable with public fields so JsonUtility can also build it from a JSON string.
	/// </summary>
	[System.Serializable]
	public class MiniChestBundle
	{
		[SerializeField] public int index;
		[SerializeField] public bool  anotherChestCountingDown;
		[SerializeField] public float position;
		[SerializeField] public string timerString;

		public MiniChestBundle(int index, bool anotherChestCountingDown, float position, string timerString)
		{
			this.index = index;
			this.anotherChestCountingDown = anotherChestCountingDown;
			this.position = position;
			this.timerString = timerString;
		}
	}
	
	/// <summary>
	/// base.Start registers the same chest listeners as a slot, tied to whatever index the popup
	/// last showed. In the tutorial the component is disabled, which stops Update, but the open
	/// callback is still hooked.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		if (SceneManager.GetActiveScene().name == "Tutorial")
		{
			this.enabled = false;
		}

		popup.onOpenEvent = OpenEvent;
	}
	
	/// <summary>
	/// A failed conversion hides the popup and leaves b null. Any other object type also leaves b
	/// null, so the popup content is not refreshed.
	/// </summary>
	private void OpenEvent(object obj)
	{
		MiniChestBundle b = null;
		try
		{
			if (obj is string)
			{
				b = JsonUtility.FromJson<MiniChestBundle>(obj as string);
			}
			else if (obj is MiniChestBundle)
			{
				b = (MiniChestBundle)obj;
			}
		}
		catch
		{
			Debug.LogError("PopupChestUnlock: UnlockBundle failed "); 
			popup.element.Hide(false);
		}

		if (b == null)
			return;
		
		chestPopUpInfo(b);
	}


	/// <summary>
	/// The index must be set before Init, which loads the chest from it. Init also sets chest,
	/// which the division icon reads next. The bundle's timerString stays in the field and is what
	/// payForBattleChest prices from.
	/// </summary>
	private void chestPopUpInfo(MiniChestBundle info) {

		index = info.index;


		anotherChestCountingDown = info.anotherChestCountingDown;
		setPosition(info.position, index);
		

		timerString = info.timerString;

		Init(index, PayToOpenOpen, PayToOpenPrice,null,ChestImage);
		
		string divisionIconName = string.Format("division_{0}", chest.chestDivision);
		divisionIcon.Init(divisionIconName, false);
		
		AdvanceButtonState();
	}
	
	
	/// <summary>
	/// The advance button shows only while the chest's timer runs and it has not been advanced yet.
	/// Its label is 1:00 for silver, 2:00 for gold, and is left unchanged for other tiers.
	/// </summary>
	private void AdvanceButtonState()
	{
		BattleChestItem chestItem = CloudTools.GetObject<BattleChestItem>((Dictionary<string, object>)playerBattleChests[index]);
		if (chestItem == null)
			return;
		
		if(chestItem.openDateTime != -1)
		{
			// has timer
			if(chestItem.timesAdvanced <= 0)
			{
				if(chestItem.chestTier == "ChestSilver")
				{
					if(AdvanceText != null)
						AdvanceText.text = "1:00";
				}
				else if(chestItem.chestTier == "ChestGold")
				{
					if(AdvanceText != null)
						AdvanceText.text = "2:00";
				}
				
				if(AdvanceButton != null)
					AdvanceButton.SetActive(true);
			}
			else
			{
				if(AdvanceButton != null)
					AdvanceButton.SetActive(false);
			}
		}
		else
		{
			if(AdvanceButton != null)
				AdvanceButton.SetActive(false);
		}
	}


	/// <summary>
	/// Slot 3 is shifted 0.5 units left of the slot's x, while other slots keep it. The y position
	/// is unchanged.
	/// </summary>
	private void setPosition(float xPos, int index)
	{
		if (index == 3)
		{
			gameObject.transform.position =
				new Vector2(
					xPos - .5f,
					gameObject.transform.position.y);
		}
		else
		{
			gameObject.transform.position = new Vector2(
				xPos,
				gameObject.transform.position.y);
		}
	}
	
	
	
	/// <summary>
	/// Only acts when redeemable is false. The cost comes from the copied timer text for a running
	/// timer, otherwise from GetGemCostRemaining. With too few gems nothing is sent. The popup
	/// hides once any response arrives, error or not.
	/// </summary>
	public void payForBattleChest()
	{
		Debug.Log("clicked pay for battle chest");
		Debug.Log("redeemable is" + redeemable);
		Debug.Log("timerSeconds is " + timerSeconds);

		if (!redeemable)
		{
			double gemCost = 50;
			
			if (chest.openDateTime != -1)
			{
				gemCost = currentGemCost(timerString);
			}
			else
			{
				gemCost = chest.GetGemCostRemaining();
			}

			if (PlayerCloud.GetCurrency("Gems") >= gemCost)
			{
				MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(true);
				new LogEventRequest().SetEventKey("payToOpenChest")
					.SetEventAttribute("index", index)
					.SetEventAttribute("chestTier", chest.chestTier)
					.SetEventAttribute("chestType", "battleChest")
					.Send((response) =>
					{
						MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(false);
						
						if (response.HasErrors == false)
						{
							Notification.Post("currency_flow", new object[] {50});
							
							Notification.Post("GAMESPARKS_VERSION_META", new object[]{response.ScriptData.GetString("meta_version")});
							Notification.Post("GAMESPARKS_VERSION_CLIENT", new object[]{response.ScriptData.GetString("client_version")});
							// Only a "success" status updates gems and removes the chest. Any
							// other status just hides the popup.
							if (response.ScriptData.GetString("status") == "success")
							{
								updateCurrency(response, "gem");
								PlayerCloud.removeChest(index);
								List<GSData> rewardData = null;
								if (response.ScriptData.ContainsKey("rewards"))
									rewardData = response.ScriptData.GetGSDataList("rewards");
								
								var rewardList = new List<PopupChestUnlock.ChestRewardItem>();
								if (rewardData != null)
								{
									rewardList = PopupChestUnlock.ConvertGSListtoChestList(rewardData);
								}

								// The index as fifth item lets the paid slot hide its chest and
								// show its outline in OnOpen, while other slots reinitialize.
								Notification.Post("CHEST_CLAIM", new object[]{chest.chestTier, rewardList.ToArray(), "locked", 0, index});
								AdvanceButtonState();
								if (rewardData == null)
								{
									Debug.Log("BattleChestPopup: Reward data was NULL");
								}
								else
								{
									DoozyHelper.Get.ShowModalWindow("PopupChestUnlock",
										new PopupChestUnlock.UnlockBundle(chest.chestTier, rewardList));
								}
							}
						}
						else
						{
							Notification.Post("GAMESPARKS_ERROR", response);
						}
						this.gameObject.GetComponentInChildren<UIElement>().Hide(false);
					});

			}
		}
	}

	/// <summary>
	/// Reads the new balance from "&lt;currency&gt;_balance", e.g. "gem_balance", writes it to the
	/// wallet under "gold" or "gems" and posts CURRENCY_CHANGE. Other currency names only log.
	/// GetInt(...).Value throws if the key is absent.
	/// </summary>
	public void updateCurrency(LogEventResponse response, string currency)
	{
		if (response.HasErrors == false)
		{
			int currentGeld = response.ScriptData.GetInt(currency + "_balance").Value;

			if (currency == "gold")
			{
				Dictionary<string, object> pd = PlayerCloud.GetWalletDict();
				pd["gold"] = currentGeld;

				CurrencyItem item = new CurrencyItem();
				item.type = CurrencyType.Gold;
				item.value = currentGeld;
				Notification.Post("CURRENCY_CHANGE", item);
			}
			else if (currency == "gem")
			{
				Dictionary<string, object> pd = PlayerCloud.GetWalletDict();
				pd["gems"] = currentGeld;
				CurrencyItem item = new CurrencyItem();
				item.type = CurrencyType.Gems;
				item.value = currentGeld;
				Notification.Post("CURRENCY_CHANGE", item);
			}
			Debug.Log("updated currency in playercloud for: " + currency);
		}
		else
		{
			Debug.Log("failed to update " + currency);
		}
	}


	/// <summary>
	/// Sends the open request only once redeemable is true, and timerSeconds at zero or below
	/// forces it true. The popup hides right after sending, before the response.
	/// </summary>
	public void openBattleChest()
	{
		Debug.Log("clicked open battle chest");
		Debug.Log("redeemable is" + redeemable);
		Debug.Log("timerSeconds is " + timerSeconds);

		if (timerSeconds <= 0)
		{
			redeemable = true;
		}

		if (redeemable)
		{
			MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(true);
			new LogEventRequest().SetEventKey("open_chest")
				.SetEventAttribute("auth", "")
				.SetEventAttribute("index", index)
				.SetEventAttribute("chestType", "battleChest")
				.Send(response =>
				{
					MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(false);
					if (response.HasErrors)
					{
						Notification.Post("GAMESPARKS_ERROR", response);
						return;
					}
					
					Notification.Post("GAMESPARKS_VERSION_META", new object[]{response.ScriptData.GetString("meta_version")});
					Notification.Post("GAMESPARKS_VERSION_CLIENT", new object[]{response.ScriptData.GetString("client_version")});
					// Without rewards the chest is neither removed nor announced.
					List<GSData> rewardData = response.ScriptData.GetGSDataList("rewards");
					if (rewardData == null)
					{
						Debug.Log("was null reward data");
						return;
					}
					var rewardList = PopupChestUnlock.ConvertGSListtoChestList(rewardData);

					PlayerCloud.removeChest(index);

					DoozyHelper.Get.ShowModalWindow("PopupChestUnlock", new PopupChestUnlock.UnlockBundle(chest.chestTier, rewardList));
					// This CHEST_CLAIM has three items, so OnOpen gets index -1 and every slot
					// reinitializes.
					Notification.Post("CHEST_CLAIM", new object[]{chest.chestTier, rewardList.ToArray(), "locked"});
					
					// Errors are logged so they do not escape the response callback.
					try
					{
						AdvanceButtonState();
					}
					catch(System.Exception e)
					{
						Debug.LogErrorFormat("BattleChestPopup.openBattleChest: AdvanceBattleState threw an error[{0}]", e.Message);
					}
				});
			this.gameObject.GetComponentInChildren<UIElement>().Hide(false);
		}
	}
	
	
	
	/// <summary>
	/// Only for a chest with a running timer. The server's new open time and advance count are
	/// written into the chest built from the array entry and saved with SetChest. CHEST_UPDATED
	/// then makes slots rerun Init through OnUnlock, and the advance button hides once
	/// timesAdvanced is above zero.
	/// </summary>
	public void advanceChestAfterAd()
	{
		if(chest.openDateTime != -1)
		{
			new LogEventRequest()
				.SetEventKey("shortenChestTimer")
				.SetEventAttribute("index", index)
				.SetEventAttribute("chestGroup", "battleChest")      
				.Send((response) => {
					MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(false);
					  if (response.HasErrors)
					  {
						  Notification.Post("GAMESPARKS_ERROR", response);
						  return;
					  }

					  double? newOpenTime = response.ScriptData.GetDouble("openDateTime");
					  int? timesAdvanced = response.ScriptData.GetInt("timesAdvanced");
					  
					  Debug.Log("new open time for chest is " + newOpenTime);
					  
					  BattleChestItem battleChestItem = CloudTools.GetObject<BattleChestItem>((Dictionary<string, object>)BattleChest.playerBattleChests[index]);
					  // The nullable casts throw InvalidOperationException if the response lacks
					  // either field.
					  battleChestItem.openDateTime = (long)newOpenTime;
					  battleChestItem.timesAdvanced = (int)timesAdvanced;
					  
					  PlayerCloud.SetChest(battleChestItem);
					  
					  Notification.Post("CHEST_UPDATED", index);
					  AdvanceButtonState();
				});
		}
	}

	/// <summary>
	/// NET_WAIT is switched on before the ad and cleared by each handled ad state. Only a completed
	/// video shortens the timer, and a failed or timed-out ad shows the no-ads popup.
	/// </summary>
	public void advanceChest()
	{
		Notification.Post("NET_WAIT", true);

		MonoSingleton<GameManager>.Get.adsNetwork.WatchVideoRewardAd(delegate (string state, string tag)
		{
			Debug.LogFormat("HeyzapDebug for Video reward - advance chest time - state[{0}], tag[{1}]", state, tag);
			switch (state)
			{
				case "incentivized_result_complete":
					advanceChestAfterAd();
					Notification.Post("NET_WAIT", false);
					break;
				case "hide":
					Notification.Post("NET_WAIT", false);
					break;
				case "show":
					Notification.Post("NET_WAIT", false);
					break;

				case "incentivized_result_incomplete":
					Notification.Post("NET_WAIT", false);
					break;

				case "failed":
					DoozyHelper.Get.ShowModalWindow("PopupNoAdsAvailable", "main_screen_and_chest_pop_up/chest_open_speedup_no_ad");
					Notification.Post("NET_WAIT", false);
					break;
				case "timer_fail":
					Notification.Post("NET_WAIT", false);
					DoozyHelper.Get.ShowModalWindow("PopupNoAdsAvailable", "main_screen_and_chest_pop_up/chest_open_speedup_no_ad");
					break;
			}
		});

	}

	/// <summary>
	/// Only for a chest without a timer, and a missing "success" flag counts as false. On success
	/// the new open time is saved and CHEST_OPEN reports the remaining gems and seconds.
	/// CHEST_START_TIMER makes every slot run OnUnlock, and the popup reruns Init to show the
	/// countdown.
	/// </summary>
	public void unlockBattleChest()
	{
		Debug.Log("clicked unlock battle chest");
		if (chest.openDateTime == -1)
		{
			MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(true);
			new LogEventRequest()
				.SetEventKey("unlockChest")
				.SetEventAttribute("index", index)
				.SetEventAttribute("chestTier", chest.chestTier)      
				.Send((response) => {
					MonoSingleton<UIDoozyBlockerController>.Get.PopupWaitShow(false);
					if (response.HasErrors)
					{
						Notification.Post("GAMESPARKS_ERROR", response);
						return;
					}
					Notification.Post("GAMESPARKS_VERSION_META", new object[]{response.ScriptData.GetString("meta_version")});
					Notification.Post("GAMESPARKS_VERSION_CLIENT", new object[]{response.ScriptData.GetString("client_version")});
					bool? ok = response.ScriptData.GetBoolean("success");
					Debug.Log("if ok was " + ok);
					if (ok == null)
					{
						ok = false;
					}
					if ((bool)ok)
					{
						double? newOpenTime = response.ScriptData.GetDouble("openDateTime");
						Debug.Log("new open time for chest is " + newOpenTime);
						
						
						BattleChestItem myChest = CloudTools.GetObject<BattleChestItem>((Dictionary<string, object>)BattleChest.playerBattleChests[index]);
						myChest.openDateTime = (long)newOpenTime;
						PlayerCloud.SetChest(myChest);
						
						long remainingSeconds = myChest.GetChestRemainingSeconds();
						int remainingGem = chest.GetGemCostRemaining();

						Notification.Post("CHEST_OPEN", new object[]{chest.chestTier, "locked", remainingGem, remainingSeconds, index});
						Notification.Post("CHEST_START_TIMER", new object[]{index});
						Init(index, PayToOpenOpen, PayToOpenPrice,null,ChestImage);
						AdvanceButtonState();
						
						// Asks about notifications only while that setting has never been stored.
						if (!PlayerPrefs.HasKey("pref_setting_notification_enable"))
						{
							UIManager.ShowNotification("PopupEnableNotifications", -1);
						}
                    
						// Stored as a callback on GameManager, so the chest's local notification
						// is scheduled when that callback runs.
						MonoSingleton<GameManager>.Get.tryAgainCallback = () =>
						{
							GA.Social.LocalNotificationManager.SetChestNotification(myChest.id);
						};
					}
                
				});
		}
	}
}
