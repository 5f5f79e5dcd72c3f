using System;
using System.Collections.Generic;
using System.Linq;
using GA;
using GameSparks.Core;
using GameSparksStandIn;
using Player;
using Prirofen.Social.Platform;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        readonly List<object> windows = new List<object>();

        void ToMainMenu()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
            Notification.AddListener("WINDOW_OPEN", info => windows.Add(info.Get(0)));
        }

        static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        static string Sprite(string path) { return GameObject.Find(path).GetComponent<Image>().sprite.name; }

        static void Push(string extCode, string json)
        {
            Backend.SendScriptMessage(extCode, new GSData((Dictionary<string, object>)GSJson.From(json)));
            Engine.Run(0.2f);
        }

        static void Prestige(int amount)
        {
            Push("data_update_prestigewallet", "{\"free_for_all\":{\"prestige\":" + amount + ",\"difference\":0,\"highestValue\":" + amount + "}}");
        }

        [Fact]
        public void NavigationTapSelectsItsScreenKeepsTheLockedOneLockedAndQuits()
        {
            ToMainMenu();
            Assert.Equal("button_navigation_selected", Sprite("Canvas/Navigation/Battle"));

            Engine.Tap("Canvas/Navigation/Store");
            Assert.Equal("button_navigation_selected", Sprite("Canvas/Navigation/Store"));
            Assert.Equal("button_navigation", Sprite("Canvas/Navigation/Battle"));
            Assert.Equal("button_navigation", Sprite("Canvas/Navigation/Collection"));
            Assert.Equal(new object[] { "Goto_Store" }, windows);

            var league = GameObject.Find("Canvas/Navigation/League");
            Assert.False(league.GetComponent<Button>().enabled);
            Assert.Equal("Grayscale", league.GetComponent<Image>().material.name);
            Assert.NotNull(GameObject.Find("Canvas/Navigation/League/Locked"));
            Engine.Tap(league);
            Assert.Equal("button_navigation_selected", Sprite("Canvas/Navigation/Store"));

            Engine.Tap("Canvas/Menu/Quit");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void CurrencyHudStartsFromTheWalletAndCountsToTheNewAmount()
        {
            ToMainMenu();
            Assert.Equal("500", Text("Canvas/Hud/Gold"));
            Assert.Equal("50", Text("Canvas/Hud/Gems"));

            Push("data_update_currencywallet", "{\"gems\":50,\"gold\":1500}");
            var shown = int.Parse(Text("Canvas/Hud/Gold"), System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(shown, 501, 1499);
            Assert.Equal("CurrencyBounce", GameObject.Find("Canvas/Hud/Gold").GetComponent<Animator>().CurrentState);
            Engine.Run(5f);
            Assert.Equal(string.Format("{0:n0}", 1500), Text("Canvas/Hud/Gold"));
        }

        [Fact]
        public void PrestigeBarShowsDivisionArenaAndChestIconsAndTheLocalisedDivision()
        {
            ToMainMenu();
            Assert.Equal("division_0", Sprite("Canvas/Hud/Division"));
            Assert.Equal("Bronze", Text("Canvas/Hud/DivisionName"));

            Prestige(300);
            Push("data_update_currencywallet", "{\"gems\":50,\"gold\":500}");
            Assert.Equal("300", Text("Canvas/Hud/Prestige"));
            Assert.Equal("division_2", Sprite("Canvas/Hud/Division"));
            Assert.Equal("division_3", Sprite("Canvas/Hud/DivisionGlow"));
            Assert.Equal("arena_2", Sprite("Canvas/Hud/ArenaIcon"));
            Assert.Equal("arena_2_platform", Sprite("Canvas/Hud/ChestPlatform"));
            Assert.Equal("Gold", Text("Canvas/Hud/DivisionName"));

            LanguageSettings.SetLanguageByCode("ko");
            Engine.Run(0.2f);
            Assert.Equal("골드", Text("Canvas/Hud/DivisionName"));
        }

        [Fact]
        public void ArenaCardShowsDropsAndDivisionRangesAndInvitesFriends()
        {
            ToMainMenu();
            Engine.Tap("Canvas/Arena");
            Engine.Run(0.2f);
            Assert.Contains("Arena Information", windows);
            const string card = "PopupArenaMenu(Clone)/PopupArenaMenu/Arenas/Arena2/";
            Assert.Equal("Forest Arena", Text(card + "Title"));
            Assert.Equal(new[] { "Boar", "Wolf" }, new[] { Sprite(card + "Drop0"), Sprite(card + "Drop1") });
            Assert.Null(GameObject.Find(card + "Drop2"));
            Assert.Equal("Charges headlong into the fight.", Text(card + "DropTooltip/Text"));

            Engine.Tap(card + "Division1");
            Assert.Equal("Platinum: 500 - 1000", Text(card + "Prestige"));
            Assert.Equal("25 - 50 gold per battle", Text(card + "GoldPerBattle"));
            Assert.Equal("15", Text(card + "DivisionTooltip/GoldChest"));
            Assert.Equal("5", Text(card + "DivisionTooltip/SilverChest"));
            Assert.NotNull(GameObject.Find(card + "NoFriends"));

            FacebookStandIn.Platform.SignedIn = true;
            FacebookStandIn.Platform.Friends.Add(new KeyValuePair<string, string>("fb-7", "Ann"));
            Engine.Tap(card + "Invite");
            Engine.Step();
            var invite = Backend.Requests.Single(r => r.GetString("eventKey") == "social_appinvite");
            Assert.Equal("facebook", invite.GetString("platform"));
            Assert.Equal(new[] { "fb-7" }, invite.GetGSData("invite_list").GetStringList("list"));
        }

        [Fact]
        public void ArenaCardListsTheFriendsOfItsDivisions()
        {
            ToMainMenu();
            Func<string, int, FriendInfo> friend = (name, prestige) => new FriendInfo
            {
                displayName = name,
                portrait = new Sprite { name = name },
                gameData = new GA.Social.SocialPanel.SocialCustomData { prestigeWallet = new Dictionary<string, PrestigeItem> { { "free_for_all", new PrestigeItem { prestige = prestige } } } },
            };
            SocialManager.GetFriends().Clear();
            SocialManager.GetFriends().Add(friend("Ann", 120));
            SocialManager.GetFriends().Add(friend("Bo", 600));
            Engine.Tap("Canvas/Arena");
            Engine.Run(0.2f);
            var friends = GameObject.Find("PopupArenaMenu(Clone)/PopupArenaMenu/Arenas/Arena1/Friends").transform;
            Assert.Equal("Ann", friends.GetChild(0).GetComponent<Image>().sprite.name);
            Assert.Equal(1, friends.childCount);
            Assert.Null(GameObject.Find("PopupArenaMenu(Clone)/PopupArenaMenu/Arenas/Arena1/NoFriends"));
            Assert.Null(GameObject.Find("PopupArenaMenu(Clone)/PopupArenaMenu/Arenas/Arena3/Friends"));
            SocialManager.GetFriends().Clear();
        }

        [Fact]
        public void BadgeShowsForANewTag()
        {
            ToMainMenu();
            var badge = GameObject.Find("Canvas/Navigation/Collection/Badge").GetComponent<Image>();
            Assert.False(badge.enabled);
            NewTagger.SetTag("tags_mounts", "Wolf");
            Notification.Post("UPDATE_ITEM");
            Assert.True(badge.enabled);
        }

        [Fact]
        public void BackgroundFollowsTheArenaAndFallsBackToTheFirst()
        {
            ToMainMenu();
            var background = GameObject.Find("Canvas/Background").transform;
            Assert.Equal("MainMenu_BG_1(Clone)", Assert.Single(background.Cast<Transform>()).name);
            Prestige(600);
            Assert.Equal("MainMenu_BG_2(Clone)", Assert.Single(background.Cast<Transform>()).name);
            Prestige(1200);
            Assert.Equal("MainMenu_BG_1(Clone)", Assert.Single(background.Cast<Transform>()).name);
        }

        [Fact]
        public void MatchLoadingBarLoadsTheSceneAsynchronouslyAndFills()
        {
            ToMainMenu();
            var built = false;
            Engine.RegisterScene("BattleScene", () => built = true);
            Engine.LoadScene("MatchLoadingScene");
            var slider = UnityEngine.Object.FindObjectOfType<MatchMakingLoadingBar>().LoadingSliderFill;
            Assert.Equal(0f, slider.value);
            Engine.Step();
            Assert.Equal(1f, slider.value);
            Assert.Equal("MatchLoadingScene", Engine.ActiveScene);
            Engine.Step();
            Assert.True(built);
            Assert.Equal("BattleScene", Engine.ActiveScene);
        }
    }
}
