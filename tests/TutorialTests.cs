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

        /// <summary>The Tutorial scene, its TUTORIAL_STEP analytics recorded.</summary>
        void Tutorial()
        {
            Player.Scenes.Arrive("Tutorial");
            Notification.AddListener("TUTORIAL_STEP", info => steps.Add(info.Get<string>(0)));
        }

        /// <summary>The Tutorial scene as the player reaches it: after the splash has logged in and downloaded the player's data, resuming at a checkpoint.</summary>
        void LoggedInTutorial(int checkpoint)
        {
            PlayerPrefs.SetInt("pref_tutorial_checkpoint", checkpoint);
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            var login = Object.FindObjectOfType<LoginProcess>();
            Engine.RunUntil(() => login.done, 20f);
            Engine.LoadScene("Tutorial");
            Engine.Step();
        }

        [Fact]
        public void ADeviceLeftMidTutorialGoesFromTheSplashToTheTutorial()
        {
            PlayerPrefs.SetInt("pref_tutorial_state", 2);
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");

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
            Assert.Null(Find("Tut_Bot_Bear"));
            Assert.False(UnderCanvas("Dialogue/Box").activeSelf);
            Assert.False(UnderCanvas("Overlay").activeSelf);
            Assert.Contains("02_MatchLoading", steps);
            var bar = Find("Canvas/MatchLoading/LoadingBar").GetComponent<Slider>();

            Engine.Run(5f);
            Assert.InRange(bar.value, 0.05f, 0.9f);
            Assert.True(Engine.RunUntil(() => PlayMakerFSM.Broadcasts.Contains("LoadingComplete"), 60f));
            Assert.Equal(1f, bar.value);
            Assert.Equal("Battle", Fsm.ActiveStateName);
            Assert.Equal(1, PlayerPrefs.GetInt("pref_tutorial_checkpoint"));
            Assert.All(new[] { "Tut_Player_Boar0", "Tut_Bot_Bear" }, n => Assert.NotNull(Find(n)));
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
            ArenaTests.Arena(withBot: false);
            var player = Find("Tut_Player_Boar0");
            var stats = player.GetComponent<MountStats>();
            Engine.Step();
            stats.ApplyDamage(60f);
            var hp = stats.Hp;
            player.transform.position = Find("HealthPack").transform.position + new Vector3(4f, 0, 0);
            Engine.PressKey(KeyCode.A, Time.time, Time.time + 1f);
            Assert.True(Engine.RunUntil(() => stats.Hp > hp, 1.5f));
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
    
        static TutorialManager Manager { get { return TutorialManager.Instance; } }

        [Fact]
        public void TheFirstBattlesTimerCountsDownTwoMinutesOpensTheCountdownAndEndsAtThePodium()
        {
            PlayerPrefs.SetInt("pref_tutorial_checkpoint", 1);
            Tutorial();
            Engine.Step();
            Engine.Step();
            Assert.Equal("Battle", Fsm.ActiveStateName);
            Assert.Equal("1:59", TextOf("Canvas/Hud/BattleTime"));
            Engine.Run(60f);
            Assert.Equal("0:59", TextOf("Canvas/Hud/BattleTime"));
            Assert.True(Engine.RunUntil(() => UnderCanvas("Countdown").activeSelf, 60f));
            Assert.Equal("0:06", TextOf("Canvas/Hud/BattleTime"));
            Assert.Equal("5", TextOf("Canvas/Countdown/Text"));
            Assert.DoesNotContain("BattleOver", PlayMakerFSM.Broadcasts);
            Assert.True(Engine.RunUntil(() => PlayMakerFSM.Broadcasts.Contains("BattleOver"), 7f));
            Assert.Equal("0:00", TextOf("Canvas/Hud/BattleTime"));
            Assert.Equal("BattleOver", Fsm.ActiveStateName);
            var places = new[] { "Place1", "Place2" }.Select(p => TextOf("Canvas/Podium/Panel/" + p + "/Name") + " " + TextOf("Canvas/Podium/Panel/" + p + "/Score")).ToArray();
            Assert.Equal(new[] { "You " + TextOf("Canvas/Hud/FanPoints/0/Points"), "Ursus " + TextOf("Canvas/Hud/FanPoints/1/Points") }.OrderByDescending(r => int.Parse(r.Split(' ')[1])), places);
            Assert.Contains("You " + TextOf("Canvas/Hud/Scores/Player/Text").Substring("Player: ".Length), places);
            Engine.Tap("Canvas/Podium/Continue");
            Assert.Equal("Name Entry", Fsm.ActiveStateName);
            Assert.Equal(2, PlayerPrefs.GetInt("pref_tutorial_checkpoint"));
        }

        [Fact]
        public void ScoresRaiseThePanelAndFanPointsAndTheTopScorerGetsTheCrown()
        {
            Tutorial();
            Engine.Step();
            Manager.AddTutorialScore(1, 30f);
            Assert.Equal("Enemy 1: 30", TextOf("Canvas/Hud/Scores/Enemy1/Text"));
            Assert.Equal("30", TextOf("Canvas/Hud/FanPoints/1/Points"));
            Assert.Equal(1, BattleSceneManager.Instance.kingID);

            Manager.AddTutorialScore(0, 50f);
            Manager.AddTutorialScore(1, -60f);
            Assert.Equal("Player: 50", TextOf("Canvas/Hud/Scores/Player/Text"));
            Assert.Equal("Enemy 1: 0", TextOf("Canvas/Hud/Scores/Enemy1/Text"));
            Assert.Equal("0", TextOf("Canvas/Hud/FanPoints/1/Points"));
            Assert.Equal(0, BattleSceneManager.Instance.kingID);
        }

        [Fact]
        public void ThePlayersDeathOpensThePickerWithItsMountsAndTheCooledDownBoarRespawns()
        {
            LoggedInTutorial(1);
            Find("Tut_Bot_Bear").SetActive(false);
            var player = Find("Tut_Player_Boar0");
            var stats = player.GetComponent<MountStats>();
            stats.ApplyDamage(stats.Hp);
            Assert.True(Engine.RunUntil(() => Fsm.ActiveStateName == "TutorialPlayerKilled", 5f));
            Assert.False(player.activeSelf);
            Assert.True(Engine.RunUntil(() => Fsm.ActiveStateName == "OpenMountPanel", 1.1f));

            var panel = Find("Canvas/MountSelection").transform;
            Assert.Equal(new[] { "2", "1", "1" }, new[] { "Slot0", "Slot1", "Slot2" }.Select(n => panel.Find(n + "/Level").GetComponent<Text>().text));
            var slot = panel.Find("Slot_Boar").GetComponent<MountSelectSlot>();
            Assert.False(slot.mountButton.interactable);
            Assert.True(Engine.RunUntil(() => slot.mountButton.interactable, 17f));
            Engine.Tap(slot.mountButton.gameObject);
            Engine.Tap("Canvas/MountSelection/Spawn");
            Engine.Step();
            Assert.Equal("Battle", Fsm.ActiveStateName);
            Assert.True(player.activeSelf);
            Assert.Equal(stats.MaxHp, stats.Hp);
            Assert.False(panel.gameObject.activeInHierarchy && panel.Find("Slot_Boar").gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheKilledBotRespawnsInsideTheWallsAndComesBackToFight()
        {
            ArenaTests.Arena();
            var bot = Find("Tut_Bot_Bear");
            var stats = bot.GetComponent<MountStats>();
            Engine.Step();
            stats.ApplyDamage(stats.Hp);
            Assert.True(Engine.RunUntil(() => !bot.activeSelf, 5f));
            Assert.True(Engine.RunUntil(() => bot.activeSelf, 5f));
            var player = Find("Tut_Player_Boar0").transform.position;
            var distance = Vector3.Distance(bot.transform.position, player);
            Engine.Run(3f);
            Assert.True(Vector3.Distance(bot.transform.position, player) < distance - 10f);
        }

        [Fact]
        public void ABadNameTurnsTheFieldRedAndAGoodOneIsSentAsTheDisplayName()
        {
            LoggedInTutorial(2);
            Assert.Equal("Name Entry", Fsm.ActiveStateName);
            var input = Find("Canvas/NameEntry/Input").GetComponent<InputField>();
            input.text = "shithead";
            Assert.Equal(Color.red, input.GetComponent<Image>().color);
            Assert.True(Find("Canvas/NameEntry/Invalid").activeSelf);
            Assert.False(UnderCanvas("NameEntry/Confirm").activeSelf);

            input.text = "";
            Engine.Tap("Canvas/NameEntry/Confirm");
            Assert.Contains("BadName", PlayMakerFSM.Broadcasts);
            Assert.Equal("Name Entry", Fsm.ActiveStateName);

            input.text = "Rider";
            Assert.Equal(Color.white, input.GetComponent<Image>().color);
            Engine.Tap("Canvas/NameEntry/Confirm");
            Assert.Equal("Name Entered", Fsm.ActiveStateName);
            Assert.Equal("Rider", GSAccount.GetDisplayName());
            Assert.False(UnderCanvas("NameEntry").activeSelf);
            Engine.Tap("Canvas/Dialogue/Box");
            Assert.Equal("Rider, you are ready for the online challenges!", TextOf("Canvas/Dialogue/Box/Text"));
            Engine.Tap("Canvas/Dialogue/Box");
            Assert.Equal("Rewards 1", Fsm.ActiveStateName);
        }

        [Fact]
        public void TheRewardsRevealTheirChestsAndTheTutorialEndsInMainMenuWithTheNewMountsBadge()
        {
            LoggedInTutorial(3);
            Assert.Equal("Rewards 1", Fsm.ActiveStateName);
            Engine.Run(0.2f);
            Assert.Equal("1", TextOf("PopupChestUnlock(Clone)/PopupChestUnlock/Remaining/Total"));
            Assert.True(NewTagger.HasTag("tags_mounts", "Horse"));
            Engine.Tap("PopupChestUnlock(Clone)/PopupChestUnlock/Next");
            Assert.Equal("Rewards 1 ChestOpenContinue", Fsm.ActiveStateName);
            Assert.Equal("Rare", TextOf("PopupChestUnlock(Clone)/PopupChestUnlock/Card/RarityLabel/Text"));
            Engine.Run(2.6f);
            Engine.Tap("PopupChestUnlock(Clone)/PopupChestUnlock/Next");
            Assert.Equal("GoToMainMenu", Fsm.ActiveStateName);
            Assert.Equal(4, PlayerPrefs.GetInt("pref_tutorial_checkpoint"));

            foreach (var button in new[] { "Canvas/TutorialMenu/Upgrade", "Canvas/UpgradePopup/Close", "Canvas/TutorialMenu/Active", "Canvas/TutorialMenu/Passive", "Canvas/TutorialMenu/Items", "Canvas/TutorialMenu/Potion", "Canvas/TutorialMenu/Battle" })
            {
                Engine.Step();
                Engine.Tap(button);
            }
            Assert.Equal(new[] { "UpgradeMount", "NextStep", "ViewActiveAbility", "ViewPassiveAbility", "ItemTabPressed", "PotionPressed", "GoToBattle" }, PlayMakerFSM.Broadcasts.Skip(PlayMakerFSM.Broadcasts.IndexOf("GoToMainMenu") + 1));
            Assert.Equal("Rewards 2", Fsm.ActiveStateName);
            Assert.Equal(7, PlayerPrefs.GetInt("pref_tutorial_checkpoint"));
            Assert.True(NewTagger.HasTag("tags_mounts", "Boar"));

            Engine.Run(0.2f);
            Engine.Tap("PopupChestUnlock(Clone)/PopupChestUnlock/Next");
            Assert.Equal("Common", TextOf("PopupChestUnlock(Clone)/PopupChestUnlock/Card/RarityLabel/Text"));
            Engine.Run(2.6f);
            for (var i = 0; i < 3; i++)
            {
                Engine.Tap("PopupChestUnlock(Clone)/PopupChestUnlock/Next");
                Engine.Run(2.6f);
                if (i == 0) Assert.Equal("BEAR 4 / 4", TextOf("PopupChestUnlock(Clone)/PopupChestUnlock/Card/Type") + " " + TextOf("PopupChestUnlock(Clone)/PopupChestUnlock/Card/XPBar/Progress"));
            }
            Assert.Equal("MainMenu", Engine.ActiveScene);
            Engine.Step();
            Assert.True(Find("Canvas/Navigation/Collection/Badge").activeInHierarchy);
        }

        [Fact]
        public void ASavedCheckpointResumesAtItsSaveStateWithItsBalancesAndGoesOn()
        {
            PlayerPrefs.SetInt("pref_tutorial_checkpoint", 5);
            var changes = new List<CurrencyItem>();
            Tutorial();
            Notification.AddListener("CURRENCY_CHANGE", info => changes.Add(info.Get<CurrencyItem>(0)));
            Engine.Step();
            Assert.Contains("Save5", PlayMakerFSM.Broadcasts);
            Assert.Equal("NextStep", Fsm.ActiveStateName);
            Assert.NotNull(Find("Canvas/TutorialMenu/Active"));
            Assert.False(Manager.tutorialFSM1.activeSelf || Manager.tutorialFSM2.activeSelf);
            Assert.Null(Find("Canvas/Tut_Black"));
            Assert.Null(Find("Canvas/TutorialSplash"));
            Engine.Run(1.2f);
            Assert.Equal(new[] { 20, 200 }, changes.Select(c => c.value));
            Assert.Equal("67", TextOf("Canvas/Hud/Prestige"));
        }
}
}
