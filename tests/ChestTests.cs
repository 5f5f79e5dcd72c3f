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
    }
}
