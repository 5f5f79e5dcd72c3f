using System.Linq;
using GA;
using GA.Network;
using CustomEventCode = GA.Network.CustomEventCode;
using GameSparksStandIn;
using Player;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using ClientState = ExitGames.Client.Photon.LoadBalancing.ClientState;

namespace Tests
{
    public class RecordingTests : GameTest
    {
        void ToBattleScene()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            PhotonNetwork.Instance.ConnectToServer();
            Assert.True(Engine.RunUntil(() => PhotonNetwork.Instance.State == ClientState.Joined, 5f));
            Engine.LoadScene("BattleScene");
            Engine.Run(0.1f);
        }

        static void PlayAMatch()
        {
            Notification.Post("CONNECT_LOGINSUCCESS");
            Notification.Post(MonoSingleton<GSGANet>.Get.globalSettings.everyplay.matchRecordingEvent);
            Engine.Run(MonoSingleton<GSGANet>.Get.globalSettings.everyplay.recordingDelay + 0.2f);
        }

        [Fact]
        public void WithRecordingUnsupportedNothingIsRecorded()
        {
            ToBattleScene();
            PlayAMatch();
            Assert.False(Everyplay.IsRecording);
            Assert.False(GA.Systems.Video.EveryplayManager.RecordingEnabled);
        }

        [Fact]
        public void TheShoutoutTesterShowsARandomShoutoutEveryHalfSecond()
        {
            ToBattleScene();
            Player.Scenes.ShoutoutDebug(GameObject.Find("Canvas").transform);
            var text = Object.FindObjectOfType<ShoutoutManager>().shoutoutText;
            var shown = new System.Collections.Generic.HashSet<string>();
            Engine.Run(0.1f);
            for (int i = 0; i < 4; i++)
            {
                Engine.Run(0.5f);
                shown.Add(text.text);
            }
            Assert.True(shown.Count > 1);
            Assert.All(shown, s => Assert.Matches(@"^usr[1-4] \+([3-9]|10)$", s));
        }
    }
}
