using System.Collections.Generic;
using System.Linq;
using GA;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparksStandIn;
using Player;
using Prirofen.Gamesparks.Modules.Bulletin;
using Prirofen.Social.Bulletin;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class LeagueTests : GameTest
    {
        public LeagueTests()
        {
            ChallengeChangedMessage.Listener = null;
            Prirofen.Gamesparks.Modules.League.LeagueModule.leagueChallengeUpdate = null;
        }

        static GSData Data(string json)
        {
            return new GSData((Dictionary<string, object>)GSJson.From(json));
        }

        static void ToMainMenu()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
        }

        [Fact]
        public void AChallengeChangeCachesTheLeagueBoard()
        {
            ToMainMenu();
            var updates = 0;
            Prirofen.Gamesparks.Modules.League.LeagueModule.leagueChallengeUpdate = () => updates++;

            Backend.SendMessage("ChallengeChangedMessage", Data(@"{""challenge"":{""challengeId"":""league-prestige25-1""},""leaderboardData"":[
                {""userId"":""u1"",""userName"":""Ann"",""entry"":120,""rank"":1},
                {""userId"":""u2"",""userName"":""Bob"",""entry-SUM"":80,""rank"":2},
                {""userId"":""u3"",""userName"":""Cy"",""rank"":3}]}"));
            Engine.Run(0.5f);

            var board = PlayerCloud.GetCurrentLeagueListByType("prestige25");
            Assert.Equal(new[] { "Ann:120:1", "Bob:80:2", "default:0:0" }, board.Select(r => r.userName + ":" + r.entry + ":" + r.rank));
            Assert.Equal(1, updates);
        }

        [Fact]
        public void LeavingTheBoardRotatesTheViewedListIntoTheOldOneOnTheBackend()
        {
            ToMainMenu();
            var viewed = new List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> { new Prirofen.Gamesparks.Modules.League.LeagueModule.LBData("u1", "Ann", 120, 1) };
            Prirofen.Gamesparks.Modules.League.LeagueModule.RotateLeagueStatsbyType("prestige25", viewed);
            Engine.Run(0.5f);

            Assert.Same(viewed, PlayerCloud.GetOldLeagueListByType("prestige25"));
            var request = Backend.Requests.Single(r => r.GetString("eventKey") == "LeagueBoards_updatePlayerLeagues");
            Assert.Equal("league-prestige25-1", request.GetString("leagueId"));
            Assert.Contains("\"userName\":\"Ann\"", request.GetString("jsonOldLeague"));
        }

        [Fact]
        public void TheBulletinPostPushedAfterLoginFillsTheBoardAndItsTextShowsInTheLanguage()
        {
            ToMainMenu();
            var post = BulletinModule.Posts.Single(p => p.postId == "welcome-1");
            Assert.Equal("confirm", post.actions[0].action);

            var text = Player.Scenes.Ui("Title", null, typeof(Text), typeof(BulletinText)).GetComponent<BulletinText>();
            text.SetItem(post.displayItems[0]);
            Assert.Equal("Welcome to the Arena", text.GetComponent<Text>().text);
            I2.Loc.LocalizationManager.CurrentLanguageCode = "ko";
            text.SetItem(post.displayItems[0]);
            Assert.Equal("아레나에 오신 것을 환영합니다", text.GetComponent<Text>().text);
            I2.Loc.LocalizationManager.CurrentLanguageCode = "en";
        }

        [Fact]
        public void AfterABattleTheBoardHoldsThePlayersNewPrestigeAndTheAchievementsAreReported()
        {
            FrameTests.ToReward(true, 60);
            var board = PlayerCloud.GetCurrentLeagueListByType("prestige25");
            Assert.Equal(new[] { "Arlo:240:1", "Brenna:210:2", "Corin:160:3", "You:110:4", "Dagny:90:5" }, board.Select(r => r.userName + ":" + r.entry + ":" + r.rank));
            Assert.Equal(new[] { "IncrementAchievement ga_battles_played 1", "ReportProgress ga_division_up 100" }, SocialPlatform.Calls);
        }

        static List<T> Children<T>(string path) where T : Component
        {
            return GameObject.Find(path).transform.Cast<Transform>().Select(t => t.GetComponent<T>()).Where(c => c != null).ToList();
        }

        static string Arrow(leaderboardEntry row)
        {
            return row.PositionUp.activeSelf ? "up" : row.PositionDown.activeSelf ? "down" : "same";
        }

        [Fact]
        public void TheLeagueBoardShowsTheLeaguesRowsAndTimerAndLeavingRotatesTheLists()
        {
            ToMainMenu();
            PlayerRecord.Dict(PlayerRecord.Dict(PlayerRecord.Bundle, "prestigeWallet"), "free_for_all")["prestige"] = 180L;
            Engine.Tap("Canvas/Leagues");
            Engine.Run(0.5f);

            Assert.Contains(Backend.Requests, r => r.GetString("eventKey") == "LeagueBoards_leagueChecker");
            Assert.Contains(Backend.Requests, r => r.GetString("@class") == ".LeaderboardDataRequest" && r.GetString("challengeInstanceId") == "league-prestige25-1");
            var rows = Children<leaderboardEntry>("Canvas/LeagueBoard/Grid");
            Assert.Equal(new[] { "1 Arlo 240 500 up", "2 Brenna 210 200 down", "3 You 180 200 same", "4 Corin 160 --- same", "5 Dagny 90 --- same" },
                rows.Select(r => r.rank.text + " " + r.username.text + " " + r.score.text + " " + r.GoldText.text + " " + Arrow(r)));
            Assert.Equal("You", rows.Single(r => r.PlayerArrow.activeSelf).username.text);
            Assert.True(rows[0].ChestGold.activeSelf);
            Assert.Equal("SILVER LEAGUE", GameObject.Find("Canvas/LeagueBoard/LeagueName").GetComponent<Text>().text);
            Assert.Equal("division_2", GameObject.Find("Canvas/LeagueBoard/Division").GetComponent<Image>().sprite.name);
            Assert.Matches(@"^\d+:\d\d:\d\d$", GameObject.Find("Canvas/LeagueBoard/Timer").GetComponent<Text>().text);

            Engine.LoadScene("PrirofenCore");
            Engine.Run(0.5f);
            var rotate = Backend.Requests.Single(r => r.GetString("eventKey") == "LeagueBoards_updatePlayerLeagues");
            Assert.Contains("\"userName\":\"Dagny\"", rotate.GetString("jsonOldLeague"));
        }

        [Fact]
        public void TheLeagueBoardShowsACachedBoardWithoutAskingTheServer()
        {
            ToMainMenu();
            Backend.SendMessage("ChallengeChangedMessage", Data(@"{""challenge"":{""challengeId"":""league-prestige25-1""},""leaderboardData"":[{""userId"":""u1"",""userName"":""Ann"",""entry"":120,""rank"":1}]}"));
            Engine.Run(0.5f);
            Engine.Tap("Canvas/Leagues");
            Engine.Run(0.5f);

            Assert.DoesNotContain(Backend.Requests, r => r.GetString("@class") == ".LeaderboardDataRequest");
            Assert.Equal(new[] { "Ann" }, Children<leaderboardEntry>("Canvas/LeagueBoard/Grid").Select(r => r.username.text));
        }

        [Fact]
        public void ThePlacementPopupRevealsTheRowsDownToThePlayersThenTheReward()
        {
            ToMainMenu();
            var post = BulletinModule.Posts.Single(p => p.postId == "league-placement-1");
            GA.UI.DoozyHelper.Get.ShowModalWindow("PopupLeaguePlacement", post);
            Engine.Run(1f);

            var popup = GameObject.Find("PopupLeaguePlacement(Clone)/PopupLeaguePlacement");
            var entries = Children<GA.UI.League.PopupLeaguePlacementEntry>("PopupLeaguePlacement(Clone)/PopupLeaguePlacement/Content");
            var reward = popup.transform.Find("Reward").gameObject;
            Assert.Equal(new[] { "1 Arlo", "2 Brenna", "3 Corin", "4 You", "5 Dagny" }, entries.Select(e => e.placementText.text + " " + e.nameText.text));
            Assert.Equal(new[] { true, false, false, false, false }, entries.Select(e => e.IsVisible));
            Assert.Equal("You", entries.Single(e => e.userIndicatorObjects[0].activeSelf).nameText.text);
            Assert.False(reward.activeSelf);

            Engine.Run(5f);
            Assert.Equal(new[] { true, true, true, false, false }, entries.Select(e => e.IsVisible));
            Assert.True(Engine.RunUntil(() => reward.activeSelf, 5f));
            Assert.All(entries, e => Assert.True(e.IsVisible));
            Assert.Equal("Claim", popup.transform.Find("Claim/Text").GetComponent<Text>().text);
            Assert.Equal("ChestWood", reward.transform.Find("Reward").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void SkipMovesThePlacementPopupOnToTheReward()
        {
            ToMainMenu();
            GA.UI.DoozyHelper.Get.ShowModalWindow("PopupLeaguePlacement", BulletinModule.Posts.Single(p => p.postId == "league-placement-1"));
            Engine.Run(0.1f);
            for (var i = 0; i < 4; i++)
            {
                Engine.Tap("PopupLeaguePlacement(Clone)/PopupLeaguePlacement/Skip");
                Engine.Step();
            }
            Assert.True(GameObject.Find("PopupLeaguePlacement(Clone)/PopupLeaguePlacement/Reward").activeSelf);
        }

        [Fact]
        public void TheBulletinPanelShowsTheBoardPostsAndRebuildsOnAnUpdate()
        {
            ToMainMenu();
            var boxes = Children<BulletinBox>("Canvas/Bulletin/Posts");
            Assert.Equal(new[] { "Welcome to the Arena", "Weekend sale", "A gift", "Meet the Bear" }, boxes.Select(b => b.transform.Find("Title").GetComponent<Text>().text));
            Assert.Equal(new[] { "BulletinNews(Clone)", "BulletinNews(Clone)", "BulletinMail(Clone)", "BulletinNews(Clone)" }, boxes.Select(b => b.name));
            Assert.Equal("division_1", boxes[0].transform.Find("Image").GetComponent<Image>().sprite.name);

            Backend.SendScriptMessage("event_bulletin_update", Data(@"{""posts"":[{""postId"":""mail-2"",""postType"":0,""prefabName"":""BulletinMail"",""category"":""mail"",""actions"":[],
                ""displayItems"":[{""uiId"":""title"",""enabled"":true,""uiType"":0,""content"":""{\""en\"":\""Second gift\""}""}]}]}"));
            Engine.Run(0.5f);
            Assert.Equal(new[] { "Second gift" }, Children<BulletinBox>("Canvas/Bulletin/Posts").Select(b => b.transform.Find("Title").GetComponent<Text>().text));
        }

        [Fact]
        public void ABulletinBoxButtonRunsItsPostsActionAndAClaimGivesThePostsRewardOnce()
        {
            ToMainMenu();
            var boxes = Children<BulletinBox>("Canvas/Bulletin/Posts");
            var flows = 0;
            Notification.AddListener("currency_flow", info => flows++);

            Engine.Tap(boxes[0].transform.Find("more").gameObject);
            Engine.Tap(boxes[1].transform.Find("ok").gameObject);
            Engine.Tap(boxes[1].transform.Find("more").gameObject);
            Engine.Tap(boxes[0].transform.Find("ok").gameObject);
            Engine.Tap(boxes[2].transform.Find("claim").gameObject);
            Engine.Run(0.5f);

            Assert.Equal("https://example.com/news", UnityStandIn.Device.OpenedUrls.Last());
            Assert.Equal("button_navigation_selected", GameObject.Find("Canvas/Navigation/Store").GetComponent<Image>().sprite.name);
            Assert.NotNull(GameObject.Find("PopupGeneralSettings(Clone)"));
            Assert.Equal(1, flows);
            Assert.Equal(new[] { "welcome-1 ok confirm", "mail-1 claim claimreward" }, Backend.Requests.Where(r => r.GetString("eventKey") == "bulletin_actionhandler")
                .Select(r => r.GetString("post_id") + " " + r.GetString("button_id") + " " + r.GetString("action")));
            Assert.Equal(new[] { "event-1", "league-result-1", "league-placement-1", "mount-1" }, BulletinModule.Posts.Select(p => p.postId));

            Engine.Tap(boxes[1].transform.Find("ok").gameObject);
            Assert.DoesNotContain(Backend.Requests, r => r.GetString("eventKey") == "bulletin_actionhandler" && r.GetString("post_id") == "event-1");
            Assert.Equal(600, PlayerCloud.GetCurrency("Gold"));
            Engine.Tap(boxes[2].transform.Find("claim").gameObject);
            Engine.Run(0.5f);
            Assert.Equal(2, Backend.Requests.Count(r => r.GetString("eventKey") == "bulletin_actionhandler" && r.GetString("post_id") == "mail-1"));
            Assert.Equal(600, PlayerCloud.GetCurrency("Gold"));
        }

        [Fact]
        public void PopupPostsOpenOneAtATimeWhileNoOtherPopupIsOpen()
        {
            ToMainMenu();
            Engine.Tap("Canvas/Leagues");
            Assert.True(Engine.RunUntil(() => GameObject.Find("PopupLeagueResult(Clone)") != null, 6f));
            Engine.Run(0.1f);
            Assert.Equal("Last league: 2nd place", GameObject.Find("PopupLeagueResult(Clone)/PopupLeagueResult/Result/Title").GetComponent<Text>().text);
            Assert.Equal(PostTypes.Popup, BulletinModule.Posts.Single(p => p.postId == "league-placement-1").postType);
            Engine.Run(4f);
            Assert.Null(GameObject.Find("PopupLeaguePlacement(Clone)"));

            Engine.Tap("PopupLeagueResult(Clone)/PopupLeagueResult/Claim");
            Engine.Run(0.5f);
            Assert.Null(GameObject.Find("PopupLeagueResult(Clone)"));
            Assert.Contains(Backend.Requests, r => r.GetString("eventKey") == "bulletin_actionhandler" && r.GetString("post_id") == "league-result-1");
            Assert.Equal(560, PlayerCloud.GetCurrency("Gold"));
            Assert.True(Engine.RunUntil(() => GameObject.Find("PopupLeaguePlacement(Clone)") != null, 4f));
        }

        [Fact]
        public void AScoreDisplayShowsTheBattlersScoreNeverBelowZero()
        {
            var display = Player.Scenes.Ui("Score", null, typeof(ScoreDisplay)).GetComponent<ScoreDisplay>();
            var text = Player.Scenes.Label("Text", display.transform, "");
            var marker = Player.Scenes.Ui("Marker", display.transform, typeof(Image));
            marker.SetActive(false);
            Player.Scenes.Set(display, "playerNameScoreText", text);
            Player.Scenes.Set(display, "activePlayerMarker", marker.GetComponent<Image>());
            display.SetBattlerId(0);
            display.SetAsPlayer();

            display.AddScore(12.4f);
            Assert.Equal("Player: 13", text.text);
            display.AddScore(-50f);
            Assert.Equal("Player: 0", text.text);
            Assert.True(marker.activeSelf);
            Assert.Equal(FontStyle.Bold, text.fontStyle);
        }
    }
}
