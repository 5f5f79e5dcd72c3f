using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using GA;
using Player;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class TutorialTests : GameTest
    {
        readonly List<string> steps = new List<string>();

        public TutorialTests()
        {
            MasterAudio.SoundsPlaying.Clear();
            PlayMakerFSM.Broadcasts.Clear();
        }

        static GameObject Find(string path) { return GameObject.Find(path); }
        static GameObject UnderCanvas(string path) { return GameObject.Find("Canvas").transform.Find(path).gameObject; }
        static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }
        static PlayMakerFSM Fsm { get { return Object.FindObjectOfType<PlayMakerFSM>(); } }

        /// <summary>The Tutorial scene with the bot standing aside, its TUTORIAL_STEP analytics recorded.</summary>
        void Tutorial()
        {
            Player.Scenes.Arrive("Tutorial");
            Find("Tut_Bot_Bear").SetActive(false);
            Notification.AddListener("TUTORIAL_STEP", info => steps.Add(info.Get<string>(0)));
        }

        [Fact]
        public void AFreshPlayerGoesFromTheSplashToTheTutorial()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Object.FindObjectOfType<LoginProcess>().enableTutorial = true;

            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "Tutorial", 20f));
            Engine.Step();
            Assert.Equal("Splash", Fsm.ActiveStateName);
        }

        [Fact]
        public void TheSplashTypesItsStoryFillsTheBarAndContinuesToTheTrainersTypedDialogue()
        {
            Tutorial();
            Engine.Run(0.3f);
            var story = TextOf("Canvas/TutorialSplash/Story");
            Assert.True(story.Length > 0 && story.Length < 20);
            Assert.Contains("01_TutorialStarted", steps);
            Assert.False(UnderCanvas("TutorialSplash/Continue").activeSelf);

            Assert.True(Engine.RunUntil(() => UnderCanvas("TutorialSplash/Continue").activeSelf, 8f));
            Assert.Equal(I2.Loc.ScriptLocalization.Get("tutorial/splash_story"), TextOf("Canvas/TutorialSplash/Story"));
            Assert.False(UnderCanvas("TutorialSplash/LoadingBar").activeSelf);

            Engine.Tap("Canvas/TutorialSplash/Continue");
            Engine.Step();
            Assert.False(UnderCanvas("TutorialSplash").activeSelf);
            Assert.Equal("Intro", Fsm.ActiveStateName);
            Assert.Equal("The Arena", TextOf("Canvas/Hud/Title"));
            Assert.Contains("SFX_Button_Generic", MasterAudio.SoundsPlaying);
            Assert.True(Find("Canvas/Dialogue/SpeakerLeft").activeSelf);
            Assert.False(UnderCanvas("Dialogue/SpeakerRight").activeSelf);
            Assert.True(Find("Canvas/Dialogue/Blocker").activeSelf);

            var full = "Welcome to the <color=#FFD700>Arena</color>, rookie!";
            var typed = TextOf("Canvas/Dialogue/Box/Text");
            Assert.True(typed.Length < full.Length && full.StartsWith(typed));
            Assert.False(UnderCanvas("Dialogue/Box/NextArrow").activeSelf);

            Engine.Tap("Canvas/Dialogue/Box");
            Assert.Equal(full, TextOf("Canvas/Dialogue/Box/Text"));
            Assert.True(Find("Canvas/Dialogue/Box/NextArrow").activeSelf);
            Assert.Equal("Intro", Fsm.ActiveStateName);

            Engine.Tap("Canvas/Dialogue/Box");
            Assert.Contains("NextDialogue", PlayMakerFSM.Broadcasts);
            Assert.Equal("Intro2", Fsm.ActiveStateName);
            Assert.True(Find("Canvas/Dialogue/SpeakerRight").activeSelf);
            Assert.Equal("Trainer_Happy", Find("Canvas/Dialogue/SpeakerRight").GetComponent<Image>().sprite.name);
            Assert.True(Find("Canvas/Overlay").activeSelf);
            Assert.Equal(Find("Canvas/Joystick").transform.position, Find("Canvas/Overlay/Focus").transform.position);
            Engine.Run(2f);
            Assert.Equal("Drag the joystick to move your mount.", TextOf("Canvas/Dialogue/Box/Text"));
        }

        [Fact]
        public void TheFakeMatchLoadingEndsWithLoadingCompleteAndTheFirstBattleShowsItsBubbleNoteAndButton()
        {
            Tutorial();
            Engine.Step();
            Fsm.SendEvent("Continue");
            Fsm.SendEvent("NextDialogue");
            Fsm.SendEvent("NextDialogue");
            Assert.Equal("MatchLoading", Fsm.ActiveStateName);
            Assert.False(UnderCanvas("Dialogue/Box").activeSelf);
            Assert.False(UnderCanvas("Overlay").activeSelf);
            Assert.Contains("02_MatchLoading", steps);
            var bar = Find("Canvas/MatchLoading/LoadingBar").GetComponent<Slider>();

            Engine.Run(5f);
            Assert.InRange(bar.value, 0.05f, 0.9f);
            Assert.True(Engine.RunUntil(() => PlayMakerFSM.Broadcasts.Contains("LoadingComplete"), 60f));
            Assert.Equal(1f, bar.value);
            Assert.Equal("Battle1", Fsm.ActiveStateName);
            Assert.Null(Find("Canvas/MatchLoading"));
            Assert.Equal("Move toward the bear!", TextOf("Canvas/SpeechBubbles/Panel/Bubble(Clone)/Text"));
            Assert.True(Find("Canvas/Hud/ItemButton").GetComponent<Button>().interactable);
            Assert.Contains("03_FirstBattle", steps);
            Engine.Run(1f);
            Assert.Equal("Tap the skill button to charge.", TextOf("Canvas/BattleNote/Text"));
            Engine.Run(10f);
            Assert.Null(Find("Canvas/BattleNote"));
            Assert.Empty(Find("Canvas/SpeechBubbles/Panel").transform.Cast<Transform>());
        }

        [Fact]
        public void AtMostTwoSpeechBubblesShowTheOlderMovesUpAndATapClosesOne()
        {
            Tutorial();
            Engine.Step();
            var window = SpeechBubblesWindow.Instance;
            var panel = Find("Canvas/SpeechBubbles/Panel").transform;
            window.SpawnSpeechBubble("one");
            Engine.Run(0.6f);
            var first = panel.GetChild(0).GetComponent<RectTransform>();
            Assert.Equal(55f, first.anchoredPosition.x, 1);

            window.SpawnSpeechBubble("two");
            Engine.Run(0.6f);
            Assert.Equal(265f, first.anchoredPosition.y, 1);
            Assert.Equal(0.8f, first.localScale.x, 2);

            window.SpawnSpeechBubble("three");
            Engine.Run(1.1f);
            Assert.Equal(new[] { "two", "three" }, panel.Cast<Transform>().Select(t => t.Find("Text").GetComponent<Text>().text));

            Engine.Tap(panel.GetChild(0).gameObject);
            Engine.Run(1.1f);
            Assert.Equal(new[] { "three" }, panel.Cast<Transform>().Select(t => t.Find("Text").GetComponent<Text>().text));
            Assert.Contains("SFX_Button_Generic", MasterAudio.SoundsPlaying);
        }

        [Fact]
        public void PickupsHealOrSpeedUpForAMomentAndReturnAfterTenSeconds()
        {
            Tutorial();
            var player = Find("Tut_Player_Boar0");
            var stats = player.GetComponent<MountStats>();
            Engine.Step();
            stats.ApplyDamage(60f);
            var hp = stats.Hp;
            player.transform.position = Find("HealthPack").transform.position;
            Engine.Step();
            Engine.Step();
            Assert.Equal(hp + 25f, stats.Hp);
            Assert.False(Find("HealthPack").GetComponent<MeshRenderer>().enabled);

            var speed = stats.Move.moveSpeed;
            player.transform.position = Find("SpeedUp").transform.position;
            Engine.Step();
            Engine.Step();
            Assert.Equal(speed + 1.425f, stats.Move.moveSpeed, 3);
            Engine.Run(1.6f);
            Assert.Equal(speed, stats.Move.moveSpeed, 3);

            player.transform.position = Vector3.zero;
            Engine.Run(9f);
            Assert.True(Find("HealthPack").GetComponent<MeshRenderer>().enabled);
            Assert.True(Find("HealthPack").GetComponent<SphereCollider>().enabled);
        }
    }
}
