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

        static NewDivisionPopup ToNewDivision(int prestige, int difference, int highest)
        {
            ToMainMenu();
            Engine.RegisterScene("NewDivision", Player.Scenes.NewDivision);
            Engine.LoadScene("NewDivision");
            Engine.Step();
            var wallet = new Dictionary<string, object> { { "free_for_all", new Dictionary<string, object> { { "prestige", prestige }, { "difference", difference }, { "highestValue", highest } } } };
            Backend.SendScriptMessage("data_update_prestigewallet", new GSData(wallet));
            Engine.Run(0.2f);
            new NewDivisionScene().Init();
            return Object.FindObjectOfType<NewDivisionPopup>();
        }

        [Fact]
        public void NewDivisionShowsTheDivisionUpTheUnlockedArenaAndItsDropsAndClosesToTheMainMenu()
        {
            var popup = ToNewDivision(260, 30, 260);
            Assert.Equal("DIVISION UP", popup.DivisionText.text);
            Assert.Equal("NEW ARENA UNLOCKED", popup.ArenaText.text);
            Assert.Equal("division_1", popup.divImagePrev.sprite.name);
            Assert.Equal("division_2", popup.divImageNew.sprite.name);
            Assert.Equal("arena_2", popup.arenaImage.sprite.name);
            Assert.Equal(new[] { "Boar", "Wolf" }, popup.dropDisplayContainers.Where(d => d.gameObject.activeSelf).Select(d => d.mountImage.sprite.name));
            Assert.Equal("divisionUpArena", popup.animator.CurrentState);

            Engine.Tap("Canvas/NewDivision/Continue");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 2f));
        }

        [Fact]
        public void NewDivisionShowsTheDivisionDown()
        {
            var popup = ToNewDivision(240, -20, 260);
            Assert.Equal("DIVISION DOWN", popup.DivisionText.text);
            Assert.Equal("division_2", popup.divImagePrev.sprite.name);
            Assert.Equal("division_1", popup.divImageNew.sprite.name);
            Assert.Equal("", popup.ArenaText.text);
        }
    }
}
