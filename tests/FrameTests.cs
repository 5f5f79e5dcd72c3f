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

        internal const string SilverChest = "{\"id\":0,\"chestTier\":\"ChestSilver\",\"openDateTime\":-1,\"chestDivision\":1}";

        /// <summary>The player's backend data, and the room scripted as BattleServer scripts it but ending the battle (of <paramref name="length"/> seconds) with the result the test hands it:
        /// the slots-full flag, the chest, 50 gold, the player alone with 90 fan points and its prestige, the match JSON; the backend pushes the prestige wallet with the change.</summary>
        internal static void HandResult(byte slotsFull, string chest, int prestige, int change, string match = "", int length = 2)
        {
            BackendData.Hand();
            Server.Handle(CustomEventCode.kReadyToStartBattle, e =>
            {
                Server.Raise(CustomEventCode.kNotiCountDown, Content(3));
                Server.Raise(CustomEventCode.NotiStartBattle, Content(0L, length), 3f);
                Server.Raise(CustomEventCode.NotiEndBattle, Content(), 3f + length);
                Server.Raise(CustomEventCode.NotiBattleResult, Content(slotsFull, chest, 50, (byte)1, e.Sender, 90, prestige, match), 3.5f + length);
                var item = new Dictionary<string, object> { { "prestige", prestige }, { "difference", change }, { "highestValue", System.Math.Max(prestige, prestige - change) } };
                Server.After(3.5f + length, () => Backend.SendScriptMessage("data_update_prestigewallet", new GSData(new Dictionary<string, object> { { "free_for_all", item } })));
            });
        }

        /// <summary>A battle with the handed result, through the podium to the reward screen.</summary>
        internal static void ToReward(byte slotsFull, string chest, int prestige, int change, string match = "")
        {
            HandResult(slotsFull, chest, prestige, change, match);
            Play();
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "PodiumScene", 10f));
            Engine.Run(2.1f);
            Engine.Tap("Canvas/PodiumScreen/Continue");
        }

        static ExitGames.Client.Photon.Hashtable Content(params object[] values)
        {
            var table = new ExitGames.Client.Photon.Hashtable();
            for (var i = 0; i < values.Length; i++) table[(byte)(i + 1)] = values[i];
            return table;
        }

        [Fact]
        public void ReadyCountdownThenBattleWithMountMenuAndTimerToTheEnd()
        {
            ToBattle();
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "BattleScene", 2f));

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
        public void ResultPlacesThePodiumByScoreThenRewardThenMainMenu()
        {
            ToBattle();
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "PodiumScene", 30f));
            var local = PhotonNetwork.Instance.LocalPlayer;
            Assert.Equal(80, local.Prestige);
            Assert.Equal(80, local.fanpoint);

            Engine.Run(2.1f);
            var places = Object.FindObjectOfType<PodiumUI>().players;
            Assert.Equal(new[] { "100", "80", "60", "40" }, places.Select(p => p.cheersText.text).ToArray());
            Assert.Equal("Ash", places[0].playerNameText.text);
            Assert.Equal(Object.FindObjectOfType<PlayerColor>().GetColor(Manager.GetBattleIdByPeerId(1)), places[0].colorBackground.color);
            Assert.Equal(places[1].localColor, places[1].darkenBackground.color);
            Assert.Equal("division_2", places[0].DivisionImage.resourceId);
            Assert.Equal("OK", Text("Canvas/PodiumScreen/Continue/Text"));

            Engine.Tap("Canvas/PodiumScreen/Continue");
            Assert.Equal("RewardScene", Manager.GetCurrentSceneName);
            Assert.Equal("50", Text("Canvas/RewardPopUp/Panel/Gold"));

            Engine.Tap("Canvas/RewardPopUp/Continue");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 2f));
            Assert.Equal(ClientState.Disconnected, PhotonNetwork.Instance.State);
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
            ToReward(0, "", 260, 30);
            Assert.Equal("230", Text("Canvas/RewardPopUp/Panel/Fans"));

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
        public void APrestigeFallIntoTheDivisionBelowShowsTheDivisionDownAfterTheReward()
        {
            ToReward(0, "", 240, -20);
            Assert.Equal("260", Text("Canvas/RewardPopUp/Panel/Fans"));
            Assert.Equal("20", Text("Canvas/RewardPopUp/Panel/FanSubtract/Text"));
            Assert.Null(GameObject.Find("Canvas/RewardPopUp/Panel/FanAdd"));
            Assert.Null(GameObject.Find("Canvas/RewardPopUp/Panel/RewardChest"));
            Engine.Tap("Canvas/RewardPopUp/Continue");
            var popup = Object.FindObjectOfType<NewDivisionPopup>();
            Assert.Equal("DIVISION DOWN", popup.DivisionText.text);
            Assert.Equal("division_2", popup.divImagePrev.sprite.name);
            Assert.Equal("division_1", popup.divImageNew.sprite.name);
            Assert.Equal("divisionDown", popup.animator.CurrentState);
        }

        [Fact]
        public void AWonChestShowsOnTheRewardScreenAndJoinsThePlayersChests()
        {
            ToReward(0, SilverChest, 80, 80);
            Assert.Equal("chest_silver", GameObject.Find("Canvas/RewardPopUp/Panel/RewardChest/Chest").GetComponent<Image>().sprite.name);
            Assert.False(GameObject.Find("Canvas/RewardPopUp/Panel/FullChest").GetComponent<UIElement>().isVisible);
            Assert.Equal("ChestSilver", PlayerCloud.GetChest(0).chestTier);
        }
    }
}
