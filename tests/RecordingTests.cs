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

        static void PlayAMatch()
        {
            Notification.Post("CONNECT_LOGINSUCCESS");
            Notification.Post(MonoSingleton<GSGANet>.Get.globalSettings.everyplay.matchRecordingEvent);
            Engine.Run(MonoSingleton<GSGANet>.Get.globalSettings.everyplay.recordingDelay + 0.2f);
        }

        [Fact]
        public void MatchRecordingStartsAfterTheDelayAndStopsAtTheEndWithTheMatchMetadata()
        {
            EveryplayDevice.Supported = true;
            ToMatch();
            Notification.Post("CONNECT_LOGINSUCCESS");
            Notification.Post("MATCH_BEGIN");
            Engine.Run(2.9f);
            Assert.False(Everyplay.IsRecording);
            Engine.Run(0.2f);
            Assert.True(Everyplay.IsRecording);

            GSAccount.SetDisplayName("Rider");
            Notification.Post("MATCH_SHOUTOUT", new ShoutoutData { index = 1, countInRow = 3, attackerName = "Ash" });
            Notification.Post("MATCH_END", "{\"total_cheer_points\":120,\"prestige\":80,\"prestige_acquired\":20,\"mount_instance_use\":["
                + "{\"mount_index_id\":2,\"kill_list\":[{},{}],\"killed_by\":{}},{\"mount_index_id\":4,\"kill_list\":[],\"killed_by\":{}}]}");
            Assert.False(Everyplay.IsRecording);
            Assert.Equal(120, Everyplay.Metadata["score"]);
            Assert.Equal("Rider", Everyplay.Metadata["displayname"]);
            Assert.Equal(PlayerCloud.GetPrestigeCurrentRank("free_for_all"), Everyplay.Metadata["division"]);
            Assert.Equal(2, Everyplay.Metadata["kostreak"]);
            Assert.Equal("#Killstreak 3#KO Streak 2#120 points#Boar#Horse", Everyplay.Metadata["tags"]);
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
