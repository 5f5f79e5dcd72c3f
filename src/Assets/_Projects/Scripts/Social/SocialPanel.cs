/*
 * Drives the friends side panel: it parses the invite reward tiers, lists one SocialFriendBox per
 * friend from SocialManager, and keeps the online counter, the connection icon and the invite and
 * claim buttons current. Init runs from Start, builds the boxes and registers SetStatus as
 * SocialManager's status listener, which later adds or updates boxes. The friendBoxes dictionary,
 * keyed by socialId, is the shared state, and the 'online/total' text is always recounted from the
 * boxes' toggles.
 */
using System;
using System.Collections.Generic;
using GA.UI;
using GameSparks.Api.Requests;
using GameSparks.Core;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Prirofen.Social.Platform;

namespace GA.Social
{
	public class SocialPanel : MonoBase
	{
		public SocialFriendBox template;
		public Button loginButton;
		public Button claimRewardButton;
		public Button inviteButton;
		public GameObject socialControl;
		public GameObject contentContainer;
		public Image onlineStatusImage;
		public Text friendsOnlineCount;
		public Text inviteFriendCountText;

        public Sprite onlineImage;
		public Sprite offlineImage;
        public bool showSocialPlatformName=true;
		/// <summary>
		/// One box per socialId; the online count that is displayed comes from these boxes, not
		/// from the running value of onlineCount.
		/// </summary>
		private Dictionary<string, SocialFriendBox> friendBoxes = new Dictionary<string, SocialFriendBox>();
		private int onlineCount = 0;

		public enum StatusEvent
		{
			Offline = 0,
			Online = 1,
			Connected = 2,
			Disconnected = 3
		}

		/// <summary>
		/// Parsed in Init from SocialManager.inviteDocument.customJSON; UpdateClaimButton indexes
		/// its rewardTable, so the table must hold at least one tier.
		/// </summary>
		public SocialPanel.InviteRewardMetaData rewardMetaData;

		[Serializable]
		public class InviteRewardTierItem
		{
			//display id
			public string id;
			public int sentRequired;
			public int joinRequired;
			public int friendsRequired;
			public string[] customCriteria;
			//for the gamesparks VG
			public string rewardId;
		}

		[Serializable]
		public class InviteRewardMetaData
		{
			public List<SocialPanel.InviteRewardTierItem> rewardTable;
		}

		//the attribute structure of the messages defined in the meta data section
		//under 'message'
		public class SocialCustomData
		{
			public Dictionary<string, PrestigeItem> prestigeWallet { get; set; }
		}

		protected override void Start()
		{
			base.Start();
			Init();

			AddListener("SETTINGS_LANGUAGE_CHANGE", UpdateLanguage);
		}

		protected override void Awake()
		{
			base.Awake();
			// Awake runs before Start, so while there are no boxes yet the counter shows '0/0'
			// until Init builds the list.
			ActiveFriendCountUpdate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			SocialManager.statusListener -= SetStatus;
		}

		//set the login button, social and friends glob
		private void Init()
		{
			// Parsed first because UpdateClaimButton, at the end of Init, reads rewardTable.
			rewardMetaData = JsonMapper.ToObject<SocialPanel.InviteRewardMetaData>(SocialManager.inviteDocument.customJSON);

			// This is a plain assignment, so this panel replaces any listener already set on
			// SocialManager.
			SocialManager.statusListener = SetStatus;

			if (template != null)
			{
				template.gameObject.SetActive(false);
			}

			// The social controls are shown, and the login button is hidden, only while
			// SocialManager reports a connection.
			socialControl.SetActive(SocialManager.Get.IsConnected());
			if (SocialManager.Get.IsConnected())
			{
				loginButton.gameObject.SetActive(false);
			}

			if (SocialManager.GetFriends().Count > 0)
			{
				BuildFriendsList();
			}

			StatusIconUpdate();
			ActiveFriendCountUpdate();
			UpdateClaimButton();
		}

		//handles the online check and instantiates the friends list within the 
		//spacing rects
		private void BuildFriendsList()
		{
			if (SocialManager.Get.IsConnected() == false)
			{
				return;
			}

			onlineCount = 0;

			foreach (FriendInfo friend in SocialManager.GetFriends())
			{
				AddFriendBoxToList(friend);
			}

			StatusIconUpdate();
			ActiveFriendCountUpdate();
		}

		private SocialFriendBox AddFriendBoxToList(FriendInfo friendInfo)
		{
			SocialFriendBox friendBox = Instantiate(template);
			friendBox.transform.SetParent(contentContainer.transform);
			friendBox.transform.localScale = Vector3.one;
			friendBox.gameObject.SetActive(true);

            friendBox.Init(friendInfo, this.showSocialPlatformName);

			// Dictionary.Add throws on a socialId that already has a box, so SetStatus checks
			// HaveFriendBox first and BuildFriendsList runs only from Init.
			friendBoxes.Add(friendInfo.socialId, friendBox);

			if (friendInfo.online)
			{
				onlineCount++;
			}

			return friendBox;
		}

		private bool HaveFriendBox(string socialId)
		{
			return friendBoxes.ContainsKey(socialId);
		}

		private void UpdateLanguage(EventInfo info)
		{
			UpdateClaimButton();
		}

		/// <summary>
		/// Sets the status.
		/// Called from the SocialManager
		/// </summary>
		/// <param name="friendInfo">Friend info.</param>
		private void SetStatus(FriendInfo friendInfo)
		{
			SocialFriendBox friendBox = null;

			// A known friend keeps its box and only gets the new state; an unknown friend gets a
			// new box cloned from the template.
			if (HaveFriendBox(friendInfo.socialId))
			{
				if (friendBoxes[friendInfo.socialId].onlineStatus && !friendInfo.online)
				{
					onlineCount--;
				}

				if (!friendBoxes[friendInfo.socialId].onlineStatus && friendInfo.online)
				{
					onlineCount++;
				}

				ActiveFriendCountUpdate();
				friendBox = friendBoxes[friendInfo.socialId];
			}
			else
			{
				friendBox = AddFriendBoxToList(friendInfo);
				onlineCount++;
				ActiveFriendCountUpdate();
			}

			friendBox.SetOnline(friendInfo.online);
			ActiveFriendCountUpdate();
			StatusIconUpdate();
		}

		private void StatusIconUpdate()
		{
			if (onlineStatusImage == null)
			{
				return;
			}

			if (SocialManager.Get.IsConnected())
			{
				onlineStatusImage.sprite = onlineImage;
			}
			else
			{
				onlineStatusImage.sprite = offlineImage;
			}
		}

		private void ActiveFriendCountUpdate()
		{
			if (friendsOnlineCount == null)
			{
				return;
			}

			// Recounts from scratch, counting one for each box whose toggle is on; for example, 5
			// boxes with 2 toggles on give '2/5'. Nothing is recounted when the text field is
			// unassigned.
			onlineCount = 0;

			foreach (KeyValuePair<string, SocialFriendBox> pair in friendBoxes)
			{
				if (pair.Value.IsOnline)
				{
					onlineCount++;
				}
			}

			friendsOnlineCount.text = string.Format("{0}/{1}", onlineCount, friendBoxes.Count);
		}

		private void UpdateClaimButton()
		{
			// Exactly one of the two buttons is shown: the invite button when no reward can be
			// claimed (index -1), and the claim button otherwise.
			int rewardIndex = GetAvailableRewardIndex();
			inviteButton.gameObject.SetActive(rewardIndex < 0);
			claimRewardButton.gameObject.SetActive(rewardIndex >= 0);

			// Picks the tier after the last one already reached. With friendsRequired 1, 3, 5 and
			// friendCount 3, FindLastIndex gives 1, so the index is 2 and the text shows 3 of 5.
			// With friendCount 0 the index is 0 (0 of 1). With friendCount 7 the index is 3, which
			// is clamped to 2 (7 of 5).
			int allowedIndex = rewardMetaData.rewardTable.FindLastIndex(x => x.friendsRequired <= SocialManager.inviteDocument.friendCount) + 1;
			allowedIndex = Mathf.Clamp(allowedIndex, 0, rewardMetaData.rewardTable.Count - 1);

			inviteFriendCountText.text = string.Format(
			LanguageTools.Translate("main_screen_and_chest_pop_up/side_panel_invite_friends", true, false, true),
				SocialManager.inviteDocument.friendCount,
				rewardMetaData.rewardTable[allowedIndex].friendsRequired);
		}

		//returns the first reward that is not redeemed yet
		private int GetAvailableRewardIndex()
		{
			if (SocialManager.inviteDocument.rewards == null)
			{
				return -1;
			}

			// Returns the first page, in list order, that is not redeemed and has a reward list.
			for (int i = 0; i < SocialManager.inviteDocument.rewards.Count; i++)
			{
				if (!SocialManager.inviteDocument.rewards[i].redeemed &&
						SocialManager.inviteDocument.rewards[i].rewardList != null)
				{
					return i;
				}
			}

			return -1;
		}

		public void InviteFriends()
		{
			Notification.Post("WINDOW_OPEN", "Invite Friends");
			

			// The invite dialog's result is sent to the server under the key 'list', together with
			// SocialManager's Platform() value; the response is not used.
			SocialManager.Get.InviteFriendsToApp(
				result =>
		   	{
					new LogEventRequest_social_appinvite()
						.SetDurable(true)
						.Set_invite_list(new GSData(
							new Dictionary<string, object>(){ { "list", result } }
						))
						.Set_platform(SocialManager.Get.Platform())
						.Send((response) =>
							{

							});

				});
		}

		public void ClaimInviteReward()
		{
			int rewardIndex = GetAvailableRewardIndex();
			// This needs a non-negative index, which holds whenever UpdateClaimButton has made the
			// claim button visible.
			SocialManager.SocialReward page = SocialManager.inviteDocument.rewards[rewardIndex];

			new LogEventRequest_social_claimreward()
				.SetDurable(true)
				.Set_reward_id(page.rewardId).Send((response) =>
			{
				GSGANet.ResponseVersionHandler(response, () =>
				{
					string chestKeys = "GoldChest";

					List<PopupChestUnlock.ChestRewardItem> rewardItems = page.rewardList;

					if (rewardItems == null)
					{
						Debug.Log("SocialPanel.ClaimInviteReward: already attempting to claim reward " + page.rewardId);
						return;
					}

					PopupChestUnlock.UnlockBundle unlockBundle = new PopupChestUnlock.UnlockBundle(chestKeys, rewardItems);

					Notification.Post("CHEST_EARNED", chestKeys, "friends");
					Notification.Post("CHEST_CLAIM", chestKeys, rewardItems.ToArray(), "friends");

					//this is a prompt for the invite reward
					MonoSingleton<DoozyHelper>.Get.ShowModalWindow("PopupChestUnlock", unlockBundle);

					//update to redeemed
					page.redeemed = true;

					// Because the page was marked redeemed above, GetAvailableRewardIndex moves on
					// to the next page, so the buttons and the text refresh for that page.
					UpdateClaimButton();
				});
			});
		}
	}
}
