using System;
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using GA;
using GA.Modules.Chest;
using GameSparks.Core;
using GameSparksStandIn;
using Player;
using Prirofen.UI.Widgets;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class ChestTests : GameTest
    {
        static void LogIn()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Step();
        }

        static long NowMs(double plusMinutes)
        {
            return (long)(DateTime.UtcNow.AddMinutes(plusMinutes) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        static GSData Data(string json)
        {
            return new GSData((Dictionary<string, object>)GSJson.From(json));
        }

        [Fact]
        public void ChestModuleKeepsTheFreeChestsAndTheBattleChestGroupTheBackendPushes()
        {
            LogIn();
            Backend.SendScriptMessage("UPDATE_FREE_CHESTS", Data("{\"lastFreeChestTimeUTC\":1000,\"chestGroup\":\"fanMail\",\"chests\":[{\"id\":3,\"chestTier\":\"ChestWood\",\"openDateTime\":-1},{\"id\":4,\"chestTier\":\"ChestWood\",\"openDateTime\":-1}]}"));
            Backend.SendScriptMessage("CHESTGROUP_UPDATE", Data("{\"chestGroup\":\"battleChest\",\"chests\":[{\"id\":1,\"chestTier\":\"ChestGold\",\"openDateTime\":-1}]}"));
            Engine.Run(0.5f);

            var module = UnityEngine.Object.FindObjectOfType<ChestModule>();
            Assert.Equal(2, module.GetChestGroup("fanMail").Count);
            Assert.Equal(61000, ChestModule.lastFreeChestTimeUTC);
            Assert.Equal("ChestGold", module.GetChestGroup("battleChest")[0].chestTier);
            Assert.Null(module.GetChestGroup("overflow"));
        }

        [Fact]
        public void ChestTimerFeedsTheTimerWithTheChestFreeChestAndLeagueTimes()
        {
            LogIn();
            TimerUpdate Timer(string name)
            {
                var go = Player.Scenes.Ui(name, null, typeof(Text), typeof(Animator), typeof(TimerUpdate), typeof(ChestTimer));
                return go.GetComponent<TimerUpdate>();
            }
            var chest = Timer("ChestTimer");
            var free = Timer("FreeChestTimer");
            var league = Timer("LeagueTimer");
            Engine.Step();

            ((Dictionary<string, object>)PlayerCloud.GetBattleChestArray()[1])["openDateTime"] = NowMs(120);
            chest.GetComponent<ChestTimer>().startChestTimer(1);
            free.GetComponent<ChestTimer>().startFreeChestTimer(NowMs(0));
            league.GetComponent<ChestTimer>().startLBTimer(NowMs(210));

            Assert.StartsWith("1:59:5", chest.GetComponent<Text>().text);
            Assert.StartsWith("0:00:1", free.GetComponent<Text>().text);
            Assert.StartsWith("03:29:5", league.GetComponent<Text>().text);
            league.GetComponent<ChestTimer>().startLBTimer(NowMs(100));
            Assert.StartsWith("01:39:5", league.GetComponent<Text>().text);
        }

        [Fact]
        public void ATokenFliesFromItsSpawnPointToItsHotSpotAndCallsBack()
        {
            LogIn();
            var spawn = Player.Scenes.Ui("Spawn", GameObject.Find("Canvas").transform);
            spawn.transform.position = new Vector3(500f, 100f, 0f);
            var target = TokenManager.Get.GetDestination("Gems");
            Token finished = null;

            var token = TokenManager.Get.SpawnToken(CurrencyType.Gems, spawn.transform, "Gems", 5);
            token.finishCallback = t => finished = t;
            token.SetMove(spawn.transform, target, 1f);
            Assert.Equal("icon_Gems", token.mySprite.sprite.name);
            Assert.Same(TokenManager.Get.transform, token.transform.parent);

            Assert.True(Engine.RunUntil(() => finished != null, 2f));
            Assert.Same(token, finished);
            Assert.False(token.isMoving);
            Assert.True(Vector3.Distance(token.transform.position, target.position) < Vector3.Distance(spawn.transform.position, target.position) / 2f);
            var burst = GameObject.Find("Canvas/UIParticles/GetCurrency");
            Assert.True(burst.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(new Vector3(400f, 600f, 500f), burst.transform.localPosition);
        }

        static RewardPanel RewardScreen()
        {
            var canvas = Player.Scenes.Ui("Canvas", null, typeof(Canvas));
            var popup = Player.Scenes.Ui("RewardPopUp", canvas.transform, typeof(UIElement), typeof(RewardPanel));
            popup.GetComponent<UIElement>().elementName = "RewardPopUp";
            var panel = popup.GetComponent<RewardPanel>();
            Player.Scenes.Set(panel, "UiElement", popup.GetComponent<UIElement>());
            panel.ChestsImage = new[] { "Bronze", "Silver", "Gold" }.Select(n => Player.Scenes.Ui(n, popup.transform, typeof(Image)).GetComponent<Image>()).ToArray();
            panel.ChestText = Player.Scenes.Label("Chest", popup.transform, "");
            panel.GoldText = Player.Scenes.Label("Gold", popup.transform, "");
            panel.rewardOKButton = Player.Scenes.Button("OK", popup.transform, null);
            Engine.Wire(panel.rewardOKButton.onClick, panel, "onClickedRewardOKButton");
            return panel;
        }

        [Fact]
        public void TheRewardPanelShowsTheChestAndGoldAndGoesBackToTheMainMenu()
        {
            LogIn();
            Engine.RegisterScene("BattleScene", () => RewardScreen());
            Engine.LoadScene("BattleScene");
            Engine.Step();
            var panel = UnityEngine.Object.FindObjectOfType<RewardPanel>();

            panel.SetData(new RewardData { chestName = "ChestGold", earnedGold = 120 });
            panel.Open();
            Assert.True(panel.GetComponent<UIElement>().isVisible);
            Assert.Equal("Gold Chest", panel.ChestText.text);
            Assert.Equal("120", panel.GoldText.text);
            Assert.True(panel.ChestsImage[2].gameObject.activeSelf);
            Assert.False(panel.ChestsImage[1].gameObject.activeSelf);

            panel.SetData(new RewardData { chestName = "ChestSilver", earnedGold = 40, isChestFull = true });
            panel.Open();
            Assert.Equal("Chest slots full", panel.ChestText.text);
            Assert.True(panel.ChestsImage[1].gameObject.activeSelf);

            Engine.Tap("Canvas/RewardPopUp/OK");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 2f));
        }
    
        const string Mini = "PopupMiniChestTimerUnlock(Clone)/PopupMiniChestTimerUnlock";
        const string Reveal = "PopupChestUnlock(Clone)/PopupChestUnlock";

        static List<string> Posted(params string[] names)
        {
            var posted = new List<string>();
            foreach (var name in names) Notification.AddListener(name, info => posted.Add(name));
            return posted;
        }

        static Dictionary<string, object> BattleChestData(int index)
        {
            return (Dictionary<string, object>)PlayerCloud.GetBattleChestArray()[index];
        }

        static GSData Sent(string eventKey)
        {
            return Backend.Requests.LastOrDefault(r => r.GetString("eventKey") == eventKey);
        }

        static void Menu()
        {
            LogIn();
            Engine.Run(1.2f);
        }

        static void Open(string path)
        {
            Engine.Tap(path);
            Engine.Run(1.2f);
        }

        static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }

        [Fact]
        public void TheBattleChestSlotsShowTierTimerAndGemPriceAndATapOpensTheChestPopup()
        {
            Menu();
            Assert.Equal("chest_silver", GameObject.Find("Canvas/BattleChests/Slot0/Chest").GetComponent<Image>().sprite.name);
            Assert.Equal("12", Text("Canvas/BattleChests/Slot0/Chest/Price/Gems"));
            Assert.StartsWith("1:59:5", Text("Canvas/BattleChests/Slot1/Chest/Timer"));
            Assert.Equal("8", Text("Canvas/BattleChests/Slot1/Chest/Price/Gems"));
            Assert.True(GameObject.Find("Canvas/BattleChests/Slot3/Outline").activeSelf);

            BattleChestData(1)["openDateTime"] = NowMs(44);
            Notification.Post("CHEST_UPDATED", 1);
            Engine.Step();
            Assert.Equal("3", Text("Canvas/BattleChests/Slot1/Chest/Price/Gems"));

            Open("Canvas/BattleChests/Slot1");
            Assert.Equal("chest_gold", GameObject.Find(Mini + "/Chest").GetComponent<Image>().sprite.name);
            Assert.Null(GameObject.Find(Mini + "/Unlock"));
        }

        [Fact]
        public void UnlockingABattleChestStartsItsTimerAndAsksForNotifications()
        {
            Menu();
            PlayerCloud.removeChest(1);
            PlayerCloud.removeChest(2);
            Notification.Post("CHEST_CLAIM", "ChestGold", new PopupChestUnlock.ChestRewardItem[0], "locked");
            var posted = Posted("CHEST_OPEN", "CHEST_START_TIMER");
            Open("Canvas/BattleChests/Slot0");
            Engine.Tap(Mini + "/Unlock/UnlockChest");
            Assert.True(Engine.RunUntil(() => posted.Count == 2, 2f));
            Engine.Run(1.2f);

            Assert.Equal(0, Sent("unlockChest").GetInt("index"));
            Assert.Equal("ChestSilver", Sent("unlockChest").GetString("chestTier"));
            Assert.Equal(new[] { "CHEST_OPEN", "CHEST_START_TIMER" }, posted);
            Assert.StartsWith("2:59:5", Text("Canvas/BattleChests/Slot0/Chest/Timer"));
            Assert.NotNull(GameObject.Find("PopupEnableNotifications(Clone)"));
        }

        [Fact]
        public void PayingGemsAfterBuyingGoldOpensTheChestLeavingTheRecordsGemsButNotWithTooFewGems()
        {
            Menu();
            var posted = Posted("CHEST_CLAIM");
            GA.Modules.Currency.CurrencyWalletModule.SetCurrency(CurrencyType.Gems, 7);
            Open("Canvas/BattleChests/Slot1");
            Engine.Tap(Mini + "/Price/PayGems");
            Engine.Run(0.5f);
            Assert.Null(Sent("payToOpenChest"));

            GA.Modules.Currency.CurrencyWalletModule.SetCurrency(CurrencyType.Gems, 50);
            Engine.Tap("Canvas/Store/Scroll/Content/gold/PurchaseItem(Clone)");
            Engine.Run(0.5f);
            Engine.Tap(Mini + "/Price/PayGems");
            Assert.True(Engine.RunUntil(() => GameObject.Find(Reveal) != null, 2f));
            Engine.Step();
            Assert.Equal("ChestGold", Sent("payToOpenChest").GetString("chestTier"));
            Assert.Equal(50 - 10 - 8 + 4, PlayerCloud.GetCurrency(CurrencyType.Gems));
            Assert.Equal(100 + 120, PlayerCloud.GetCurrency(CurrencyType.Gold) - 500);
            Assert.Equal("empty", BattleChestData(1)["chestTier"]);
            Assert.Equal(new[] { "CHEST_CLAIM" }, posted);
        }

        [Fact]
        public void AReadyChestOpensWithOpenChestAndTheRevealAndLeavesItsSlotEmpty()
        {
            Menu();
            Open("Canvas/BattleChests/Slot2");
            Engine.Tap(Mini + "/Open/OpenChest");
            Assert.True(Engine.RunUntil(() => GameObject.Find(Reveal) != null, 2f));
            Engine.Step();
            Assert.Equal("battleChest", Sent("open_chest").GetString("chestType"));
            Assert.Equal(2, Sent("open_chest").GetInt("index"));
            Assert.Equal("empty", BattleChestData(2)["chestTier"]);
            Assert.Equal("empty", UnityEngine.Object.FindObjectOfType<ChestModule>().GetChestGroup("battleChest")[2].chestTier);
            Assert.Equal(500 + 60, PlayerCloud.GetCurrency(CurrencyType.Gold));
            Assert.Null(GameObject.Find("Canvas/BattleChests/Slot2/Chest/Unlock"));
            Assert.True(GameObject.Find("Canvas/BattleChests/Slot2/Outline").activeSelf);
        }

        [Fact]
        public void SpeedingUpWithAVideoShowsNoAdsAndLeavesTheTimer()
        {
            Menu();
            var opens = BattleChestData(1)["openDateTime"];
            Open("Canvas/BattleChests/Slot1");
            Engine.Tap(Mini + "/Advance");
            Assert.True(Engine.RunUntil(() => GameObject.Find("PopupNoAdsAvailable(Clone)") != null, 8f));
            Assert.Null(Sent("shortenChestTimer"));
            Assert.Equal(opens, BattleChestData(1)["openDateTime"]);
        }

        [Fact]
        public void TheFreeChestShowsItsCountOpensAsFanMailAndCountsDownWhenEmpty()
        {
            Menu();
            Assert.Equal("2/4", Text("Canvas/FreeChest/Chest/Count"));
            Engine.Tap("Canvas/FreeChest");
            Engine.Run(0.2f);
            Engine.Tap("PopupFreeChest(Clone)/PopupFreeChest/Open");
            Assert.True(Engine.RunUntil(() => GameObject.Find(Reveal) != null, 2f));
            Engine.Step();
            Assert.Equal("fanMail", Sent("open_chest").GetString("chestType"));
            Assert.Equal(1, Sent("open_chest").GetInt("index"));
            Assert.Single(UnityEngine.Object.FindObjectOfType<ChestModule>().GetChestGroup("fanMail"));
            Assert.Equal("1/4", Text("Canvas/FreeChest/Chest/Count"));

            GameObject.Find(Reveal).GetComponent<UIElement>().Hide(false);
            Engine.Tap("Canvas/FreeChest");
            Engine.Run(0.2f);
            Engine.Tap("PopupFreeChest(Clone)/PopupFreeChest/Open");
            Engine.Run(1.2f);
            Assert.Equal(0, Sent("open_chest").GetInt("index"));
            Assert.True(GameObject.Find("Canvas/FreeChest/ChestGrey").activeSelf);
            Assert.StartsWith("0:01:1", Text("Canvas/FreeChest/Timer"));
        }

        [Fact]
        public void TheOlderFanMailChestOpensAsFanMail()
        {
            Menu();
            Assert.Equal("2/4", Text("Canvas/FanMailChest/Count"));
            Engine.Tap("Canvas/FanMailChest");
            Engine.Run(0.2f);
            Engine.Tap("PopupFanMailChestUnlock(Clone)/PopupFanMailChestUnlock/Unlock/OpenChest");
            Assert.True(Engine.RunUntil(() => GameObject.Find(Reveal) != null, 2f));
            Assert.Equal("fanMail", Sent("open_chest").GetString("chestType"));
            Assert.Equal("empty", ((Dictionary<string, object>)PlayerCloud.GetFanMailChestArray()[Sent("open_chest").GetInt("index").Value])["chestTier"]);
        }

        [Fact]
        public void UnlockingTheFanMailChestStartsItAndLeavesTheBattleChestOfItsIndex()
        {
            Menu();
            var module = UnityEngine.Object.FindObjectOfType<ChestModule>();
            var gold = module.GetChestGroup("battleChest")[1].openDateTime;
            Engine.Tap("Canvas/FanMailChest");
            Engine.Run(0.2f);
            Engine.Tap("PopupFanMailChestUnlock(Clone)/PopupFanMailChestUnlock/UnlockChest");
            Engine.Run(0.5f);

            Assert.Equal("ChestWood", Sent("unlockChest").GetString("chestTier"));
            Assert.Equal(1, Sent("unlockChest").GetInt("index"));
            Assert.NotEqual(-1, module.GetChestGroup("fanMail")[1].openDateTime);
            Assert.Equal(gold, module.GetChestGroup("battleChest")[1].openDateTime);
        }

        [Fact]
        public void TheRevealStepsThroughTheRewardsCardByCard()
        {
            Menu();
            var posted = Posted("CHEST_OPEN_STEP", "NET_WAIT");
            var rewards = new List<PopupChestUnlock.ChestRewardItem>
            {
                new PopupChestUnlock.ChestRewardItem { itemId = "Bear", amount = 6, dropCount = 6, category = "MountXP" },
                new PopupChestUnlock.ChestRewardItem { itemId = "Gold", amount = 120, dropCount = 1, category = "Currency" },
                new PopupChestUnlock.ChestRewardItem { itemId = "Gems", amount = 4, dropCount = 1, category = "Currency" },
                new PopupChestUnlock.ChestRewardItem { itemId = "speed_potion", amount = 1, dropCount = 1, category = "ConsumableBattleItem" },
            };
            GA.UI.DoozyHelper.Get.ShowModalWindow("PopupChestUnlock", new PopupChestUnlock.UnlockBundle("ChestSilver", rewards));
            Engine.Run(0.2f);
            Assert.Equal("ChestSilver", GameObject.Find(Reveal + "/ChestClosed").GetComponent<Image>().sprite.name);
            Assert.Equal("9", Text(Reveal + "/Remaining/Total"));

            Engine.Tap(Reveal + "/Next");
            Assert.Equal("BEAR", Text(Reveal + "/Card/Type"));
            Assert.Equal("x6", Text(Reveal + "/Card/Count"));
            Assert.True(GameObject.Find(Reveal + "/Card/XPBar").activeSelf);
            Assert.Equal("3", Text(Reveal + "/Remaining/Count"));
            Engine.Tap(Reveal + "/Next");
            Assert.Single(posted);
            Engine.Run(2.6f);

            Engine.Tap(Reveal + "/Next");
            Assert.Equal("GOLD", Text(Reveal + "/Card/Type"));
            Assert.Equal("x120", Text(Reveal + "/Card/Count"));
            Assert.Null(GameObject.Find(Reveal + "/Card/XPBar"));
            Engine.Tap(Reveal + "/Next");
            Assert.Equal("GEMS", Text(Reveal + "/Card/Type"));
            Engine.Tap(Reveal + "/Next");
            Assert.Equal("SPEED POTION", Text(Reveal + "/Card/Type"));
            Assert.True(GameObject.Find(Reveal + "/Card/Potion").activeSelf);
            Assert.Equal(4, posted.Count(p => p == "CHEST_OPEN_STEP"));

            Engine.Tap(Reveal + "/Next");
            Assert.Contains("NET_WAIT", posted);
            Assert.Null(GameObject.Find(Reveal));
        }

        [Fact]
        public void TheBattleRewardScreenAnimatesThePrestigeBarShowsGoldAndTheChestAndContinuesToTheMainMenu()
        {
            LogIn();
            Backend.SendScriptMessage("data_update_prestigewallet", Data("{\"free_for_all\":{\"prestige\":150,\"difference\":20,\"highestValue\":150}}"));
            Engine.Run(0.2f);
            Engine.RegisterScene("BattleScene", () =>
            {
                var canvas = Player.Scenes.Ui("Canvas", null, typeof(Canvas)).transform;
                Player.Scenes.RewardScreen(canvas);
                Player.Scenes.RewardsPanel(canvas);
            });
            Engine.LoadScene("BattleScene");
            Engine.Step();
            var network = GA.Network.PhotonNetwork.Instance;
            network.ConnectToServer();
            Assert.True(Engine.RunUntil(() => network.State == ExitGames.Client.Photon.LoadBalancing.ClientState.ConnectedToMaster, 2f));
            network.JoinRoom("battle");
            Assert.True(Engine.RunUntil(() => network.State == ExitGames.Client.Photon.LoadBalancing.ClientState.Joined, 2f));
            network.LocalPlayer.HasReward = true;

            new RewardScene().Init();
            var popup = UnityEngine.Object.FindObjectOfType<CombinedRewardPopup>();
            popup.SetData(new RewardData { chestName = "ChestGold", earnedGold = 35, isChestFull = true });
            Assert.True(popup.UiElement.isVisible);
            Assert.Equal("35", Text("Canvas/RewardPopUp/Rewards/Gold"));
            Assert.Equal("chest_gold", popup.chest.sprite.name);
            Assert.True(popup.fullChestOverlay.isVisible);
            Assert.Equal("130", popup.fans.text);
            Assert.Equal("division_1", popup.lastDivLogo.sprite.name);
            Assert.Equal("division_2", popup.nextDivLogo.sprite.name);
            var start = popup.mainSlider.value;

            Engine.Run(3.5f);
            Assert.Equal("150", popup.fans.text);
            Assert.True(popup.mainSlider.value > start);

            var panel = UnityEngine.Object.FindObjectOfType<rewardsPopUp>();
            panel.Tutorial_SecondBattleClear();
            Assert.True(panel.silverChestImage.gameObject.activeSelf);
            Assert.Equal("10", panel.coinsReceivedText.text);

            Engine.Tap("Canvas/RewardPopUp/Continue");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 2f));
        }
}
}
