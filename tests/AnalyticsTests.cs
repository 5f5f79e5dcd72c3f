using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GA;
using GA.Network;
using GA.Systems.Video;
using GameSparksStandIn;
using Player;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class AnalyticsTests : GameTest
    {
        readonly StringWriter log = new StringWriter();

        /// <summary>Logs in with the player's data and goes on to MainMenu, printing the game's log into <see cref="log"/>.</summary>
        void ToMainMenu()
        {
            BackendData.Hand();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                Engine.LoadScene("SplashLogin");
                Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
                Engine.Run(0.5f);
            }
            finally { Console.SetOut(console); }
        }

        string Run(Action act)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { act(); Engine.Step(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        static IEnumerable<GameSparks.Core.GSData> Analytics(string key)
        {
            return Backend.Requests.Where(r => r.GetString("@class") == ".AnalyticsRequest" && r.GetString("key") == key);
        }

        [Fact]
        public void LoginAndInstallReachEveryActiveSystemWithTheDevModeTestValue()
        {
            ToMainMenu();
            var text = log.ToString();
            Assert.Contains("[CoolaData] setup user " + Backend.PlayerId, text);
            var first = Analytics("screen_first").Single().GetGSData("data");
            Assert.Equal("Bear,Boar,Wolf,Scorpion", first.GetString("mount_id"));
            Assert.Equal("500", first.GetString("gold_balance"));
            Assert.Single(Analytics("install"));
            Assert.Contains("[CoolaData] install {\"player_id\":\"" + Backend.PlayerId + "\",\"revision\":\"1.0\",\"bundleId\":\"com.ga.game\",\"test\":2.0,\"os\":\"Android\",\"os_version\":\"", text);
            Assert.Contains("[Flurry] screen_first {test=2,", text);
        }

        [Fact]
        public void NotificationsBecomeAnalyticsEventsWithTheirData()
        {
            ToMainMenu();
            var output = Run(() =>
            {
                Notification.Post("UPGRADE", "Bear", 120, 4, 2);
                Notification.Post("TUTORIAL_STEP", "Tutorial_MountPicked", 1.5f);
                Notification.Post("CHEST_OPEN", "ChestSilver", "locked", 0, 3600L);
                Notification.Post("CHEST_CLAIM", "ChestWood", new[]
                {
                    new PopupChestUnlock.ChestRewardItem { category = "MountXP", itemId = "Dragon", amount = 5 },
                    new PopupChestUnlock.ChestRewardItem { category = "Currency", itemId = "Gold", amount = 30 },
                }, "shop");
                Notification.Post("STORE_PURCHASE_ITEM", new StoreItemModel { id = "gold_pack", currency_type = "Gems", value = 1000 }, "Used");
                Notification.Post("MATCH_SEARCH_CANCEL");
            });

            var upgrade = Analytics("upgrade").Single().GetGSData("data");
            Assert.Equal("Bear", upgrade.GetString("item_id"));
            Assert.Equal("120", upgrade.GetString("gold_spent"));
            Assert.Equal("2", upgrade.GetString("item_level"));
            Assert.Contains("[UnityAnalytics] upgrade {mount_id=Bear,mount_level=2,", output);
            Assert.Contains("[UnityAnalytics] currency_flow {", output);
            Assert.Equal("Tutorial_MountPicked", Analytics("tutorial").Single().GetGSData("data").GetString("step_id"));
            Assert.Equal("1.5", Analytics("tutorial").Single().GetGSData("data").GetString("time_elapsed"));
            Assert.Equal("3600", Analytics("chest_speed").Single().GetGSData("data").GetString("time_left"));
            var claim = Analytics("chest_claim").Single().GetGSData("data");
            Assert.Equal("{[{\"id\":\"Dragon\",\"amount\":5,\"new\":True}]}", claim.GetString("mountid_acquired"));
            Assert.Equal("30", claim.GetString("gold_acquired"));
            Assert.Contains("source=Gems to Gold", output);
            Assert.Single(Analytics("store_purchase_game"));
            Assert.Single(Analytics("match_search_canceled"));
            Assert.Contains("[CoolaData] chest_claim {", output);
        }

        [Fact]
        public void AnInactiveSystemSendsNothing()
        {
            ToMainMenu();
            var systems = MonoSingleton<GameManager>.Get.analyticManager.analyticSystems;
            foreach (var system in systems) system.analyticActive = system is AnalyticSystemGameSparks;
            var output = Run(() => Notification.Post("WINDOW_OPEN", "store"));
            Assert.Single(Analytics("screen_change"));
            Assert.DoesNotContain("[CoolaData]", output);
            Assert.DoesNotContain("[Flurry]", output);
        }

        [Fact]
        public void ARankedBattleSendsMatchBeginAndTheMatchEndEventsComputedFromItsResult()
        {
            var output = Run(() => FrameTests.ToReward(true));
            var begin = Analytics("match_begin").Single().GetGSData("data");
            Assert.Equal("match-1", begin.GetString("match_id"));
            Assert.Equal("free_for_all", begin.GetString("match_type"));
            Assert.Equal("1", begin.GetString("arena_id"));
            Assert.Contains("[UnityAnalytics] match_begin {player_id=" + Backend.PlayerId + ",", output);
            Assert.Equal("match-1", Analytics("match_end_ping").Single().GetGSData("data").GetString("match_id"));
            Assert.InRange(float.Parse(Analytics("match_end_basic").Single().GetGSData("data").GetString("match_search_time"), System.Globalization.CultureInfo.InvariantCulture), 3.5f, 4.5f);
            Assert.Single(Analytics("match_end_fight"));
            Assert.Contains("damage_to_player2=" + NetplayServer.FanPoints(PhotonNetwork.Instance.LocalPlayer.ID) + ",", output.Split('\n').Single(l => l.Contains("[UnityAnalytics] match_end_fight ")));
            Assert.Single(Analytics("match_end_misc"));
            var matchEnd1 = output.Split('\n').Single(l => l.Contains("[UnityAnalytics] match_end1 "));
            Assert.Contains("kills=0,", matchEnd1);
            Assert.Contains("deaths=1,", matchEnd1);
            Assert.Contains("positiom=2,", matchEnd1);
            Assert.Contains("match_type=battle", matchEnd1);
            Assert.Contains("mount_level_1=1,mount_level_2=0,mount_level_3=0,mount_level_4=0,mount_level_5=0,mount_level_6=0,mount_level_7=0,mount_level_8=0,mount_level_9=0,match_id=match-1}", output.Split('\n').Single(l => l.Contains("[UnityAnalytics] match_end4 ")));
            foreach (var e in new[] { "match_end2", "match_end3", "match_end5", "match_end6" }) Assert.Contains("[UnityAnalytics] " + e + " ", output);
        }

        [Fact]
        public void OpeningTheReplayScreenTracksItAndListsAndPlaysTheVideos()
        {
            ToMainMenu();
            var urls = new List<string>();
            var videos = File.ReadAllText(Path.Combine(BackendData.Folder, "everyplay", "search.json"));
            EveryplayApi.Answer = url => { urls.Add(url); return BackendData.SearchVideos(videos, url); };
            var watched = new List<VideoModel>();
            Notification.AddListener("VIDEO_WATCH", info => watched.Add(info.Get<VideoModel>(0)));

            var output = Run(() => { Engine.Tap("Canvas/Replays"); Engine.Run(0.5f); });

            Assert.Equal("video_replay", GA.Analytic.ScreenTracker.currentScreen);
            Assert.Equal("video_replay", Analytics("screen_change").Last().GetGSData("data").GetString("screen_id"));
            Assert.All(urls, u => Assert.StartsWith(EveryplayApi.Address + "search?type=video&sort=created_at:desc&game_id=1001&limit=", u));
            Assert.Contains(urls, u => u.Contains("&filter={\"metadata.displayname\":\"\"}"));
            var ui = UnityEngine.Object.FindObjectOfType<VideoReplayUI>();
            Assert.Empty(ui.userEntries);
            Assert.Equal(new[] { "Rider", "Boarlord" }, ui.communityEntries.Select(e => e.GetComponent<VideoEntry>().UserName.text));
            Assert.Equal("http://everyplay.standin/videos/501.mp4", ui.videoPlayer.m_strFileName);
            Assert.Equal("#KO Streak 2 #310 points #Bear", ui.HighlightTags.GetComponent<Text>().text);
            Assert.Equal(501, watched.Single().id);
            Assert.Contains("\"videoId\":501.0,\"prestige\":40.0,\"score\":310.0,\"displayName\":\"Rider\"", output);
            Assert.True(ui.ShareVidPrefab.activeSelf);

            Engine.Tap(ui.communityEntries[1]);
            Assert.Equal("http://everyplay.standin/videos/502.mp4", ui.videoPlayer.m_strFileName);
            Assert.Equal("Boarlord", ui.HighlightPlayername.GetComponent<Text>().text);
            Assert.Equal(502, watched.Last().id);

            MonoSingleton<EveryplayManager>.Get.shareState = ShareState.Shared;
            Engine.Step();
            Assert.False(ui.ShareVidPrefab.activeSelf);
        }

    }
}

namespace Tests
{
    public class DebugToolsTests : GameTest
    {
        public DebugToolsTests()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
        }

        [Fact]
        public void FpsDisplayShowsMillisecondsAndFrameRate()
        {
            Engine.Run(3f);
            Assert.Equal(new[] { "31.2 ms (32 fps)" }, GuiLog.Labels);
        }

        [Fact]
        public void DebugKeysSwitchLoggingCameraAndRemoveTheListedObjects()
        {
            Engine.Step();
            var main = Camera.main;
            var fpsCamera = GameObject.Find("FPSCamera").GetComponent<Camera>();

            Engine.PressKey(KeyCode.H);
            Engine.Step();
            Assert.False(GA.DevConfig.Instance.UseConsoleLog);

            Engine.PressKey(KeyCode.F);
            Engine.Step();
            Assert.True(fpsCamera.enabled);
            Assert.False(main.enabled);

            Assert.NotNull(GameObject.Find("DebugOverlay"));
            Engine.PressKey(KeyCode.D);
            Engine.Step();
            Engine.Step();
            Assert.Null(GameObject.Find("DebugOverlay"));
            Assert.Null(GameObject.Find("DebugTools").GetComponent<TouchDisable>());
        }
    }
}
