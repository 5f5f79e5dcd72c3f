using System.Collections.Generic;
using System.Linq;
using FacebookStandIn;
using GA;
using GA.Social;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparksStandIn;
using Player;
using Prirofen.Gamesparks.Modules.Bulletin;
using Prirofen.Social.Bulletin;
using Prirofen.Social.Platform;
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
        public void AnAchievementEventReportsToThePlatformAndTheButtonOpensItsList()
        {
            ToMainMenu();
            Backend.SendScriptMessage("ACHIEVEMENT_EVENT", Data(@"{""name"":""first_win"",""platformIds"":{""and"":""CgkIwin""},""step"":1,""type"":""reward""}"));
            Backend.SendScriptMessage("ACHIEVEMENT_EVENT", Data(@"{""name"":""ten_battles"",""platformIds"":{""and"":""CgkIten""},""step"":2,""type"":""increment""}"));
            Engine.Run(0.5f);
            Engine.Tap("Canvas/Social/Achievements");

            Assert.Equal(new[] { "ReportProgress CgkIwin 100", "IncrementAchievement CgkIten 2", "ShowAchievementsUI" }, SocialPlatform.Calls);
        }

        [Fact]
        public void TheSocialPlatformGivesNoFriendsUntilSignedInAndAFriendBoxShowsOne()
        {
            bool? connected = null;
            SocialManager.Get.Login(ok => connected = ok);
            Assert.False(connected);
            Assert.False(SocialManager.Get.IsConnected());
            Assert.Empty(SocialManager.GetFriends());

            Platform.SignedIn = true;
            Platform.Friends.Add(new KeyValuePair<string, string>("fb1", "Dana"));
            Platform.Friends.Add(new KeyValuePair<string, string>("fb2", "Eli"));
            SocialManager.Get.Login(ok => connected = ok);
            Assert.True(connected);
            Assert.Equal(new[] { "Dana", "Eli" }, SocialManager.GetFriends().Select(f => f.displayName));
            List<string> invited = null;
            SocialManager.Get.InviteFriendsToApp(list => invited = list);
            Assert.Equal(new[] { "fb1", "fb2" }, invited);

            var box = Player.Scenes.Ui("Friend", null, typeof(SocialFriendBox)).GetComponent<SocialFriendBox>();
            box.friendIcon = Player.Scenes.Ui("Icon", box.transform, typeof(Image)).GetComponent<Image>();
            box.friendName = Player.Scenes.Label("Name", box.transform, "");
            box.onlineStatus = Player.Scenes.Ui("Online", box.transform, typeof(Toggle)).GetComponent<Toggle>();
            box.onlineStatus.graphic = Player.Scenes.Ui("Check", box.onlineStatus.transform, typeof(Image)).GetComponent<Image>();
            var friend = SocialManager.GetFriends()[0];
            friend.online = true;
            box.Init(friend);
            Assert.Equal("Dana", box.friendName.text);
            Assert.True(box.IsOnline);
            box.SetOnline(false);
            Assert.False(box.onlineStatus.graphic.gameObject.activeSelf);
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
