using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using ExitGames.Client.Photon.LoadBalancing;
using GA;
using GA.Bot;
using GA.Network;
using GameSparksStandIn;
using Player;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class NetworkTests : GameTest
    {
        void ToMainMenu()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
        }

        static IEnumerable<GameSparks.Core.GSData> Matchmaking()
        {
            return Backend.Requests.Where(r => r.GetString("@class") == ".MatchmakingRequest");
        }

        static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        [Fact]
        public void RankedButtonChecksTheVersionStartsRankedMatchmakingAndCancels()
        {
            ToMainMenu();
            Engine.Tap("Canvas/Battle/Play");
            Engine.Run(0.5f);

            Assert.Contains(Backend.Requests, r => r.GetString("eventKey") == "validateClientVersion");
            Assert.Equal("FFA_RANK", Matchmaking().Single().GetString("matchShortCode"));
            Assert.Equal(BattleType.kRank, PhotonMatchmaking.Instance.currentBattleType);
            Assert.True(Object.FindObjectOfType<BackgroundMatchmakingPopup>().ConnectingText.gameObject.activeInHierarchy);
            Assert.True(GameObject.Find("Canvas/Battle/Cancel").activeSelf);

            Engine.Tap("Canvas/Battle/Cancel");
            Engine.Run(0.5f);

            Assert.Equal("cancel", Matchmaking().Last().GetString("action"));
            Assert.Equal(ClientState.Disconnected, PhotonNetwork.Instance.State);
            Assert.False(Object.FindObjectOfType<BattleButtonController>().CancelButton.gameObject.activeSelf);
            Assert.True(GameObject.Find("Canvas/Battle/Ranked").GetComponent<Button>().interactable);
        }

        [Fact]
        public void AfterACancelPlayStartsASecondSearchWhoseRoomHoldsOnlyItsOwnRiders()
        {
            ToMainMenu();
            Engine.Tap("Canvas/Battle/Play");
            Engine.Run(0.3f);
            Engine.Tap("Canvas/Battle/Cancel");
            Engine.Run(1.5f);
            Assert.True(GameObject.Find("Canvas/Battle/Play").GetComponent<Button>().interactable);

            Engine.Tap("Canvas/Battle/Play");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 20f));
            Assert.Equal(2, Matchmaking().Count(r => r.GetString("action") != "cancel"));
            Assert.Equal(4, PhotonNetwork.Instance.LocalRoom.PlayerCount);
        }

        [Fact]
        public void CasualButtonShowsItsNoticeBeforeMatchmakingAndComingSoonStaysDisabled()
        {
            ToMainMenu();
            Engine.Tap("Canvas/Battle/Right");
            Engine.Tap("Canvas/Battle/Play");
            Engine.Run(0.5f);

            var notice = Object.FindObjectOfType<CasualBattleNoticePopup>();
            Assert.NotNull(notice);
            Assert.Empty(Matchmaking());

            Engine.Tap(notice.transform.Find("Ok").gameObject);
            Engine.Run(0.5f);
            Assert.Equal("FFA_CASUAL", Matchmaking().Single().GetString("matchShortCode"));

            Engine.Tap("Canvas/Battle/Cancel");
            Engine.Run(0.5f);
            Engine.Tap("Canvas/Battle/Right");
            Engine.Run(0.1f);
            Assert.True(GameObject.Find("Canvas/Battle/ComingSoon").activeSelf);
            Assert.False(GameObject.Find("Canvas/Battle/ComingSoon").GetComponent<Button>().interactable);
        }

        [Fact]
        public void MatchFoundJoinsTheRoomCountsThePlayersAndLoadsTheMatch()
        {
            ToMainMenu();
            var counts = new List<string>();
            Engine.Frame += () =>
            {
                var popup = Object.FindObjectOfType<BackgroundMatchmakingPopup>();
                if (popup != null && !counts.Contains(popup.ConnectingText.text)) counts.Add(popup.ConnectingText.text);
            };
            Engine.Tap("Canvas/Battle/Play");

            Assert.True(Engine.RunUntil(() => PhotonNetwork.Instance.State == ClientState.Joined, 5f));
            Assert.Equal(BattleServer.MatchId, PhotonNetwork.Instance.LocalRoom.Name);
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PopupGameStarting>().bannerText.text.StartsWith("GAME STARTS IN"), 10f));
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MatchLoadingScene", 12f));
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 5f));

            Assert.Contains(" Connecting - 2/4", counts);
            Assert.Contains(" Connecting - 4/4", counts);
            Assert.Equal(4, PhotonNetwork.Instance.LocalRoom.PlayerCount);
        }

        void ToBattleScene()
        {
            ToMainMenu();
            PhotonNetwork.Instance.ConnectToServer();
            Assert.True(Engine.RunUntil(() => PhotonNetwork.Instance.State == ClientState.Joined, 5f));
            Engine.LoadScene("BattleScene");
            Engine.Run(0.1f);
        }

        [Fact]
        public void FindingMatchGoesBackToMainMenuOnCancel()
        {
            ToBattleScene();
            UIManager.ShowUiElement("FindingMatch");
            Engine.Tap("Canvas/FindingMatch/Cancel");

            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 2f));
            Assert.Equal("cancel", Matchmaking().Last().GetString("action"));
            Assert.Equal(ClientState.Disconnected, PhotonNetwork.Instance.State);
        }

        [Fact]
        public void PingDisplayShowsTheRoomsPingAndPostsIt()
        {
            ToBattleScene();
            var pings = new List<object>();
            Notification.AddListener("MATCH_PING", info => pings.Add(info.Get(0)));
            Server.RoundTripTime = 120;
            Engine.Run(1.5f);

            Assert.Equal("120", Text("Canvas/Ping/Value"));
            Assert.Equal(120f, pings.Last());
            var images = Object.FindObjectOfType<PingDisplayUI>().statusImages;
            Assert.True(images[0].enabled && images[1].enabled);
            Assert.False(images[2].enabled);
        }

        [Fact]
        public void NetworkEntityManagerCreatesABotWhenTheRoomEchoesItsCreateEvent()
        {
            ToBattleScene();
            Engine.PressKey(KeyCode.P);
            Engine.Run(0.3f);

            var bot = Object.FindObjectOfType<BotTest>();
            Assert.NotNull(bot);
            Assert.Equal(PhotonNetwork.Instance.LocalPlayer.ID, bot.GetComponent<NetworkEntity>().OwnerId);
            Assert.Single(NetworkEntityManager.Get.Entities);
        }

        [Fact]
        public void DisconnectNotificationShowsWhenTheRoomDropsDuringMatchLoadingAndClosesToTheMainMenu()
        {
            ToMainMenu();
            Engine.Tap("Canvas/Battle/Play");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MatchLoadingScene", 20f));
            Server.Drop();
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 5f));
            Assert.Equal(ClientState.Disconnected, PhotonNetwork.Instance.State);
            Engine.Step();
            Assert.True(GameObject.Find("Canvas/DisconnectClose").GetComponent<UIElement>().isVisible);
            Engine.Tap("Canvas/DisconnectClose/Close");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 1f));
        }
    }
}
