using System.Collections.Generic;
using System.Linq;
using FacebookStandIn;
using GA;
using GameSparks.Core;
using GameSparksStandIn;
using Player;
using Prirofen.Social.Platform;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class SocialTests : GameTest
    {
        const string Panel = "Canvas/SocialPanel/";

        static void ToMainMenu()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
        }

        static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        [Fact]
        public void SocialPanelListsFriendsInvitesAndClaimsAnInviteReward()
        {
            SocialManager.GetFriends().Clear();
            SocialManager.inviteDocument = new SocialManager.InviteDocument();
            try
            {
                ToMainMenu();
                Assert.Null(GameObject.Find(Panel + "Friends"));
                Assert.Equal("Friends invited: 0/1", Text(Panel + "InviteText"));
                Assert.Null(GameObject.Find(Panel + "Claim"));
                Engine.Tap(Panel + "Login");
                Assert.Null(GameObject.Find(Panel + "Friends"));
                Assert.NotNull(GameObject.Find(Panel + "Login"));

                Platform.SignedIn = true;
                Platform.Friends.Add(new KeyValuePair<string, string>("fb1", "Dana"));
                Platform.Friends.Add(new KeyValuePair<string, string>("fb2", "Eli"));
                SocialManager.inviteDocument.friendCount = 1;
                var item = new PopupChestUnlock.ChestRewardItem { itemId = "Wolf", amount = 3, category = "mount" };
                SocialManager.inviteDocument.rewards = new List<SocialManager.SocialReward> { new SocialManager.SocialReward { rewardId = "invite_reward_1", rewardList = { item } } };
                Engine.Tap(Panel + "Login");
                Engine.Run(0.5f);
                Assert.Null(GameObject.Find(Panel + "Login"));

                var names = GameObject.Find(Panel + "Friends/Content").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("Name").GetComponent<Text>().text);
                Assert.Equal(new[] { "Dana", "Eli" }, names);
                Assert.Equal("0/2", Text(Panel + "Friends/OnlineCount"));
                SocialManager.statusListener(new FriendInfo { socialId = "fb2", displayName = "Eli", online = true });
                Assert.Equal("1/2", Text(Panel + "Friends/OnlineCount"));
                Assert.Equal("Friends invited: 1/5", Text(Panel + "InviteText"));
                Assert.Null(GameObject.Find(Panel + "Invite"));

                EventInfo claim = null;
                Notification.AddListener("CHEST_CLAIM", e => claim = e);
                Engine.Tap(Panel + "Claim");
                Engine.Run(0.2f);
                Assert.Equal("invite_reward_1", Backend.Requests.Single(r => r.GetString("eventKey") == "social_claimreward").GetString("reward_id"));
                Assert.Equal("GoldChest", claim.Get(0));
                Assert.Equal(new[] { item }, (PopupChestUnlock.ChestRewardItem[])claim.Get(1));
                Assert.Equal("friends", claim.Get(2));
                Assert.True(SocialManager.inviteDocument.rewards[0].redeemed);
                Assert.Null(GameObject.Find(Panel + "Claim"));

                Engine.Tap(Panel + "Invite");
                Engine.Step();
                var invite = Backend.Requests.Single(r => r.GetString("eventKey") == "social_appinvite");
                Assert.Equal("facebook", invite.GetString("platform"));
                Assert.Equal(new[] { "fb1", "fb2" }, invite.GetGSData("invite_list").GetStringList("list"));
            }
            finally
            {
                SocialManager.GetFriends().Clear();
                SocialManager.inviteDocument = new SocialManager.InviteDocument();
            }
        }
    }
}
