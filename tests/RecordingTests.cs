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

namespace Tests
{
    public class RecordingTests : GameTest
    {
        /// <summary>The game's own way into a match: Play in the main menu, matchmaking, the match loading screen, the battle.</summary>
        void ToMatch()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
            Engine.Tap("Canvas/Battle/Play");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "BattleScene", 20f));
            Engine.Run(0.1f);
        }

        [Fact]
        public void TheBattleIsRecordedFromItsBeginningAfterTheDelayAndStopsAtItsResultWithTheMatchMetadata()
        {
            EveryplayDevice.Supported = true;
            BackendData.Hand();
            FrameTests.Play();
            GSAccount.SetDisplayName("Rider");
            Assert.True(Engine.RunUntil(() => GameObject.Find("Canvas/BattleTimer/Panel") != null, 6f));
            Engine.Run(2.9f);
            Assert.False(Everyplay.IsRecording);
            Engine.Run(0.2f);
            Assert.True(Everyplay.IsRecording);

            FrameTests.Fight();
            Assert.True(Engine.RunUntil(() => !Everyplay.IsRecording, 30f));
            var points = NetplayServer.FanPoints(PhotonNetwork.Instance.LocalPlayer.ID);
            Assert.Equal(points, Everyplay.Metadata["score"]);
            Assert.Equal("Rider", Everyplay.Metadata["displayname"]);
            Assert.Equal(PlayerCloud.GetPrestigeCurrentRank("free_for_all"), Everyplay.Metadata["division"]);
            Assert.Equal(50, Everyplay.Metadata["prestige"]);
            Assert.Equal(0, Everyplay.Metadata["kostreak"]);
            Assert.Equal("#" + points + " points#Bear", Everyplay.Metadata["tags"]);
        }

        [Fact]
        public void TheProfilerSamplesEachSecondWhileRecordingAndSendsItsOutputAtTheEnd()
        {
            ToMatch();
            var profiler = GACustomProfiler.getGAProfiler();
            profiler.startRecording();
            Engine.Run(3.1f);
            profiler.endRecording();
            Engine.Step();
            var request = Backend.Requests.Last(r => r.GetString("eventKey") == "SaveProfilerOutput");
            var output = request.GetGSDataList("ProfilerOutput");
            Assert.Equal(3, output.Count);
            Assert.All(output, o => Assert.Equal(32, o.GetInt("physicsFrameRateNumSamples")));
            Assert.Equal(PhotonNetwork.Instance.LocalRoom.Name, request.GetString("BattleId"));
        }

        [Fact]
        public void TheShoutoutTesterShowsARandomShoutoutEveryHalfSecond()
        {
            Engine.LoadScene("ShoutoutDebug");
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

        [Fact]
        public void TheAnimationDebuggerPlaysThePressedButtonsStateOnTheMount()
        {
            Engine.LoadScene("AnimDebug");
            var debugger = Object.FindObjectOfType<AnimDebugger>();
            debugger.delay = 0.5f;
            Engine.Step();
            Assert.True(debugger.GetComponent<NetworkMountManager>().IsLocalPlayer);
            GuiLog.Press("Skill");
            Engine.Run(0.4f);
            Assert.NotEqual("Skill", debugger.animator.CurrentState);
            Engine.Run(0.2f);
            Assert.Equal("Skill", debugger.animator.CurrentState);
        }
    }
}
