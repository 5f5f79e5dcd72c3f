using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using ExitGames.Client.Photon.LoadBalancing;
using GA;
using GA.Network;
using GameSparks.Core;
using GameSparksStandIn;
using Player;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class FrameTests : GameTest
    {
        static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        static BattleSceneManager Manager { get { return Object.FindObjectOfType<BattleSceneManager>(); } }

        void ToBattle()
        {
            BackendData.Hand();
            Play();
        }

        internal static void Play()
        {
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
            Engine.Tap("Canvas/Battle/Play");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 20f));
        }

        /// <summary>The ranked battle as the player plays it, to the podium and on to the reward screen, the player's record on the server holding that prestige (and, if asked, a chest in every slot).</summary>
        internal static void ToReward(bool fight, long prestige = 0, bool slotsFull = false)
        {
            BackendData.Hand();
            Play();
            PlayerRecord.Dict(PlayerRecord.Dict(PlayerRecord.Bundle, "prestigeWallet"), "free_for_all")["prestige"] = prestige;
            var chests = (List<object>)PlayerRecord.Bundle["battleChest"];
            if (slotsFull) chests[3] = chests[0];
            if (fight) Fight();
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "PodiumScene", 40f));
            Engine.Run(2.1f);
            Engine.Tap("Canvas/PodiumScreen/Continue");
        }

        /// <summary>The player spawns the bear and, when the bot's spider comes near, turns at it (A), so the bear bites it until it dies.</summary>
        internal static void Fight()
        {
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "BattleScene", 5f));
            Engine.Tap("Canvas/MountSelection/Slot0/Button");
            Engine.Tap("Canvas/MountSelection/Spawn");
            Assert.True(Engine.RunUntil(() => NetplayServer.Riders.Values.Any(r => r.MountId == (int)GA.Db.MountType.Spider && r.Position.x > 0f), 10f));
            Engine.PressKey(KeyCode.A, Time.time, Time.time + 0.2f);
        }

        [Fact]
        public void ReadyCountdownThenBattleWithMountMenuAndTimerToTheEnd()
        {
            ToBattle();
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "BattleScene", 2f));
            var timer = Object.FindObjectOfType<BattleTimerUI>();
            timer.StartTimer(600000);
            Engine.Step();
            Assert.Equal("10:00", timer.timerText.text);
            Assert.False(Manager.MatchTimerFinished);

            Assert.Contains(Server.Events, e => e.Code == CustomEventCode.kReadyToStartBattle);
            Assert.Equal("3", Text("Canvas/CountDown/Count"));
            Assert.Equal(new[] { 0, 1, 2, 3 }, Manager.BattleIds.Select(p => p.Value).ToArray());
            Assert.Equal(Manager.GetBattleIdByPeerId(PhotonNetwork.Instance.LocalPlayer.ID), PhotonNetwork.Instance.LocalPlayer.BattleId);
            Assert.True(GameObject.Find("Canvas/MountSelection").GetComponent<UIElement>().isVisible);

            Engine.Tap("Canvas/MountSelection/Slot0/Button");
            Engine.Tap("Canvas/MountSelection/Spawn");
            Engine.Step();
            Assert.Contains(Server.Events, e => e.Code == CustomEventCode.kSpawnRequest);
            Assert.False(GameObject.Find("Canvas/MountSelection").GetComponent<UIElement>().isVisible);

            Assert.True(Engine.RunUntil(() => GameObject.Find("Canvas/BattleTimer/Panel") != null, 4f));
            Engine.Run(1.5f);
            Assert.Equal("0:19", Text("Canvas/BattleTimer/Panel/Time"));
            Assert.False(Manager.MatchTimerFinished);

            Assert.True(Engine.RunUntil(() => Text("Canvas/BattleTimer/Panel/Time") == "0:03", 20f));
            Assert.Equal("2", Text("Canvas/BattleTimer/Countdown/Count"));
            Assert.True(Engine.RunUntil(() => Manager.MatchTimerFinished, 4f));
            Assert.Equal("0:00", Text("Canvas/BattleTimer/Panel/Time"));
            Assert.Equal("MATCH END", Text("Canvas/BattleTimer/Countdown/Message"));
            Assert.Contains("SFX_Battle_End", DarkTonic.MasterAudio.MasterAudio.SoundsPlaying);
        }

        [Fact]
        public void ResultPlacesThePodiumByTheBattlesFanPointsThenRewardThenMainMenu()
        {
            BackendData.Hand();
            Play();
            Fight();
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "PodiumScene", 40f));
            var local = PhotonNetwork.Instance.LocalPlayer;
            var points = Server.Players.Select(p => NetplayServer.FanPoints(p.Actor)).OrderByDescending(p => p).ToArray();
            Assert.True(points[1] > 0 && points[1] == NetplayServer.FanPoints(local.ID));
            Assert.Equal(50, local.Prestige);
            Assert.Equal(50L, PlayerRecord.Dict(PlayerRecord.Dict(PlayerRecord.Bundle, "prestigeWallet"), "free_for_all")["prestige"]);

            Engine.Run(2.1f);
            var places = Object.FindObjectOfType<PodiumUI>().players;
            Assert.Equal(points.Select(p => p.ToString()), places.Select(p => p.cheersText.text));
            Assert.Equal("Ash", places[0].playerNameText.text);
            Assert.Equal(Object.FindObjectOfType<PlayerColor>().GetColor(Manager.GetBattleIdByPeerId(1)), places[0].colorBackground.color);
            Assert.Equal(places[1].localColor, places[1].darkenBackground.color);
            Assert.Equal("division_1", places[0].DivisionImage.resourceId);
            Assert.Equal("CONTINUE", Text("Canvas/PodiumScreen/Continue/Text"));

            Engine.Tap("Canvas/PodiumScreen/Continue");
            Assert.Equal("RewardScene", Manager.GetCurrentSceneName);
            Assert.Equal("16", Text("Canvas/RewardPopUp/Panel/Gold"));
            Assert.Equal(516L, PlayerRecord.Wallet["gold"]);

            Engine.Tap("Canvas/RewardPopUp/Continue");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 2f));
            Assert.Equal(ClientState.Disconnected, PhotonNetwork.Instance.State);
        }

        [Fact]
        public void ACasualBattleLeavesThePrestigeAsItWas()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
            PlayerRecord.Dict(PlayerRecord.Dict(PlayerRecord.Bundle, "prestigeWallet"), "free_for_all")["prestige"] = 60L;
            Engine.Tap("Canvas/Battle/Right");
            Engine.Tap("Canvas/Battle/Play");
            Engine.Run(0.5f);
            Engine.Tap("PopupCasualBattleNotice(Clone)/PopupCasualBattleNotice/Ok");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 20f));
            Fight();
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "PodiumScene", 40f));

            Assert.Equal(60, PhotonNetwork.Instance.LocalPlayer.Prestige);
            Assert.Equal(60L, PlayerRecord.Dict(PlayerRecord.Dict(PlayerRecord.Bundle, "prestigeWallet"), "free_for_all")["prestige"]);
        }

        [Fact]
        public void ASecondBattleHasFourPlayersAgainThroughThePodium()
        {
            ToBattle();
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "PodiumScene", 30f));
            Engine.Run(2.1f);
            Engine.Tap("Canvas/PodiumScreen/Continue");
            Engine.Tap("Canvas/RewardPopUp/Continue");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 2f));

            Engine.Run(0.5f);
            Engine.Tap("Canvas/Battle/Play");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 20f));
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "PodiumScene", 30f));
            Assert.Equal(new[] { 0, 1, 2, 3 }, Manager.BattleIds.Select(p => p.Value).ToArray());
            Engine.Run(2.1f);
            Engine.Tap("Canvas/PodiumScreen/Continue");
            Assert.Equal("RewardScene", Manager.GetCurrentSceneName);
        }

        [Fact]
        public void APrestigeRiseIntoTheNextDivisionShowsTheNewDivisionTheUnlockedArenaAndItsDropsAfterTheReward()
        {
            ToReward(true, 220);
            Assert.Equal("220", Text("Canvas/RewardPopUp/Panel/Fans"));

            Engine.Tap("Canvas/RewardPopUp/Continue");
            Assert.Equal("NewDivisionScene", Manager.GetCurrentSceneName);
            var popup = Object.FindObjectOfType<NewDivisionPopup>();
            Assert.True(popup.UiElement.isVisible);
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
        public void ALostBattleTakesPrestigeAndAFallIntoTheDivisionBelowShowsTheDivisionDownAfterTheReward()
        {
            ToReward(false, 270);
            Assert.Equal("270", Text("Canvas/RewardPopUp/Panel/Fans"));
            Assert.Equal("40", Text("Canvas/RewardPopUp/Panel/FanSubtract/Text"));
            Assert.Null(GameObject.Find("Canvas/RewardPopUp/Panel/FanAdd"));
            Engine.Tap("Canvas/RewardPopUp/Continue");
            var popup = Object.FindObjectOfType<NewDivisionPopup>();
            Assert.Equal("DIVISION DOWN", popup.DivisionText.text);
            Assert.Equal("division_2", popup.divImagePrev.sprite.name);
            Assert.Equal("division_1", popup.divImageNew.sprite.name);
            Assert.Equal("divisionDown", popup.animator.CurrentState);
        }

        [Fact]
        public void AChestOfTheArenasTierIsWonIntoTheFirstEmptySlotAndShowsOnTheRewardScreen()
        {
            ToReward(true, 220);
            Assert.Equal("chest_gold", GameObject.Find("Canvas/RewardPopUp/Panel/RewardChest/Chest").GetComponent<Image>().sprite.name);
            Assert.False(GameObject.Find("Canvas/RewardPopUp/Panel/FullChest").GetComponent<UIElement>().isVisible);
            Assert.Equal("ChestGold", PlayerCloud.GetChest(3).chestTier);
            Assert.Equal("ChestGold", ((Dictionary<string, object>)((List<object>)PlayerRecord.Bundle["battleChest"])[3])["chestTier"]);
        }
    }
}
