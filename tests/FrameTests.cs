using System.Linq;
using DoozyUI;
using ExitGames.Client.Photon.LoadBalancing;
using GA;
using GA.Network;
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
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
            Engine.Tap("Canvas/Battle/Play");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 20f));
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
            Assert.Equal("50", Text("Canvas/RewardPopUp/Gold"));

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
        public void APrestigeChangeIntoTheNextDivisionShowsTheNewDivisionAfterTheReward()
        {
            ToBattle();
            BattleServer.Prestige = 60;
            Assert.True(Engine.RunUntil(() => Manager.GetCurrentSceneName == "PodiumScene", 30f));
            Engine.Run(2.1f);
            Engine.Tap("Canvas/PodiumScreen/Continue");
            Assert.Equal("60", Text("Canvas/RewardPopUp/Fans"));

            Engine.Tap("Canvas/RewardPopUp/Continue");
            Assert.Equal("NewDivisionScene", Manager.GetCurrentSceneName);
            Assert.True(GameObject.Find("Canvas/NewDivision").GetComponent<UIElement>().isVisible);
            Assert.Equal("DIVISION UP", Text("Canvas/NewDivision/Division"));
            Assert.Equal("division_1", GameObject.Find("Canvas/NewDivision/DivisionNew").GetComponent<Image>().sprite.name);
            Engine.Tap("Canvas/NewDivision/Ok");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 2f));
        }
    }
}
