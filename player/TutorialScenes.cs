// The tutorial's objects in the Tutorial scene: the splash, the dialogue window, the speech bubbles, the battle note, the highlight overlay, the fake match loading and the tutorial's FSM.
using System.Linq;
using DoozyUI;
using GA;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The tutorial's UI on the arena's canvas and the FSM that stands in for the tutorial's FSM asset, with its opening states.</summary>
        public static void TutorialUi(Transform canvas)
        {
            AnalyticsHub();
            TutorialPickups();
            var hud = Ui("Hud", canvas);
            var title = Label("Title", hud.transform, "");
            var itemButton = Button("ItemButton", hud.transform, null);
            itemButton.interactable = false;
            var joystick = canvas.Find("Joystick").GetComponent<RectTransform>();

            var overlay = Ui("Overlay", canvas, typeof(TutorialOverlay)).GetComponent<TutorialOverlay>();
            overlay.focusFrame = Ui("Focus", overlay.transform, typeof(Image)).GetComponent<RectTransform>();
            overlay.gameObject.SetActive(false);
            GameObject.Find("TutorialManager").GetComponent<TutorialManager>().tutorialOverlay = overlay;

            var dialogue = DialogueWindow(canvas);
            SpeechBubbles(canvas);
            BattleNote(canvas);
            var splash = TutorialSplash(canvas);
            var loading = MatchLoading(canvas);

            var tutorial = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
            var names = TutorialGameUi(canvas, hud.transform, tutorial);
            var black = Ui("Tut_Black", canvas, typeof(Image)).AddComponent<UIElement>();
            black.elementName = "Tut_Black";
            black.disableWhenHidden = true;

            var fsm = new GameObject("Tutorial FSM", typeof(PlayMakerFSM)).GetComponent<PlayMakerFSM>();
            tutorial.tutorialFSM1 = new GameObject("Tutorial FSM 1");
            tutorial.tutorialFSM2 = new GameObject("Tutorial FSM 2");
            tutorial.tutorialFSM3 = fsm.gameObject;
            Engine.Wire(splash.GetComponent<TutorialFakeLoadingBar>().continueButton.GetComponent<Button>().onClick, fsm, "SendEvent", "Continue");
            var typing = splash.GetComponentInChildren<TypingEffect>();
            var trainerHappy = Placeholder("Trainer_Happy");

            var f = fsm.Fsm;
            f.Name = "Tutorial";
            var load = f.AddState("Load Checkpoint", new CallMethod { behaviour = tutorial, methodName = "LoadCheckpoint" });
            load.Transitions["NoSave"] = "Splash";
            var resume = new[] { "Battle1", "Name Entry", "Rewards 1", "GoToMainMenu", "NextStep", "GoToBattle", "Rewards 2" };
            for (var n = 1; n <= 7; n++)
            {
                load.Transitions["Save" + n] = "Save " + n;
                f.AddState("Save " + n,
                    new CallMethod { behaviour = splash.GetComponent<UIElement>(), methodName = "Hide", parameters = new object[] { false } },
                    new CallMethod { behaviour = black, methodName = "Hide", parameters = new object[] { false } },
                    new PlayerPrefsSetInt { keys = new[] { "pref_tutorial_checkpoint" }, values = new[] { n } }
                ).Transitions["FINISHED"] = resume[n - 1];
            }
            f.AddState("Splash",
                new CallMethod { behaviour = black, methodName = "Hide", parameters = new object[] { false } },
                new CallMethod { behaviour = typing, methodName = "BeginAnimation" },
                new RecordAnalytics { analyticsKey = "01_TutorialStarted" }
            ).Transitions["Continue"] = "Intro";
            f.AddState("Intro",
                new CallMethod { behaviour = splash.GetComponent<UIElement>(), methodName = "Hide", parameters = new object[] { false } },
                new PlayMasterAudioSound { soundName = "SFX_Button_Generic" },
                new ChangeUnityUIText { uiText = title, localized = true, newString = "arena_title" },
                new ChangeDialogueText { newString = "intro0", isLeftside = true }
            ).Transitions["NextDialogue"] = "Intro2";
            f.AddState("Intro2",
                new ChangeUnityUIImage { uiImage = dialogue.speakerImageRight, newSprite = trainerHappy },
                new ChangeDialogueText { newString = "intro1", isLeftside = false, showFocus = true, focusObject = joystick }
            ).Transitions["NextDialogue"] = "MatchLoading";
            f.AddState("MatchLoading",
                new ChangeDialogueText { showDialogue = false },
                new FocusRectTransform { target = joystick, showFocus = false },
                new CallMethod { behaviour = loading.GetComponent<UIElement>(), methodName = "Show", parameters = new object[] { false } },
                new CallMethod { behaviour = loading, methodName = "BeginLoadingBar", parameters = new object[] { 8f } },
                new RecordAnalytics { analyticsKey = "02_MatchLoading" }
            ).Transitions["LoadingComplete"] = "Save 1";
            f.AddState("Battle1",
                new CallMethod { behaviour = loading.GetComponent<UIElement>(), methodName = "Hide", parameters = new object[] { false } },
                new ActivateGameObject { gameObject = GameObject.Find("Tut_Player_Boar0") },
                new ActivateGameObject { gameObject = GameObject.Find("Tut_Bot_Bear") },
                new DisplayDialogueBubble { bubbleText = "move_tip" },
                new DisplayBattleBottomNote { messageText = "skill_note" },
                new ActivateUnityUIButton { uiButton = itemButton, activate = true },
                new CallMethod { behaviour = tutorial, methodName = "StartBattleTimer" },
                new CallMethod { behaviour = tutorial, methodName = "FireFirstMovement" },
                new RecordAnalytics { analyticsKey = "03_FirstBattle" }
            ).Transitions["FINISHED"] = "Battle";
            f.AddState("Battle");
            f.AddState("MovementDone", new CallMethod { behaviour = tutorial, methodName = "SetFirstMountKillable" }).Transitions["FINISHED"] = "Battle";
            f.AddState("RoastingComplete").Transitions["FINISHED"] = "Battle";
            f.AddState("TutorialPlayerKilled");
            foreach (var state in new[] { "Battle", "TutorialPlayerKilled" })
            {
                f.GetState(state).Transitions["MovementDone"] = "MovementDone";
                f.GetState(state).Transitions["RoastingComplete"] = "RoastingComplete";
                f.GetState(state).Transitions["TutorialPlayerKilled"] = "TutorialPlayerKilled";
                f.GetState(state).Transitions["BattleOver"] = "BattleOver";
            }

            var podium = TutorialPodium(canvas);
            f.AddState("BattleOver",
                new CallMethod { behaviour = tutorial, methodName = "StopLoopingMountSounds" },
                new CallMethod { behaviour = tutorial, methodName = "PlayMusicToPodium" },
                new CallMethod { behaviour = podium, methodName = "Show", parameters = new object[] { false } },
                new CallMethod { behaviour = tutorial, methodName = "DisplayTutorialScoresToPodium" }
            ).Transitions["PodiumContinue"] = "PodiumContinue";
            f.GetState("BattleOver").Transitions["RepeatBattle"] = "RepeatBattle";
            f.AddState("RepeatBattle",
                new CallMethod { behaviour = podium, methodName = "Hide", parameters = new object[] { false } },
                new CallMethod { behaviour = tutorial, methodName = "ResetTutorialScores" }
            ).Transitions["FINISHED"] = "MatchLoading";
            f.AddState("PodiumContinue",
                new CallMethod { behaviour = podium, methodName = "Hide", parameters = new object[] { false } },
                new CallMethod { behaviour = tutorial, methodName = "PlayMusicToMainMenu" },
                new CallMethod { behaviour = tutorial, methodName = "AddFakePrestige", parameters = new object[] { 33 } }
            ).Transitions["FINISHED"] = "Save 2";
            f.AddState("Name Entry",
                new ChangeDialogueText { showDialogue = false },
                new CallMethod { behaviour = names, methodName = "Show", parameters = new object[] { false } }
            ).Transitions["GoodName"] = "Name Entered";
            f.GetState("Name Entry").Transitions["BadName"] = "Name Entry";
            f.AddState("Name Entered",
                new CallMethod { behaviour = names, methodName = "Hide", parameters = new object[] { false } },
                new CallMethod { behaviour = dialogue.GetComponent<UIElement>(), methodName = "Show", parameters = new object[] { false } },
                new CallMethod { behaviour = tutorial, methodName = "SetNameEnteredDialogue" }
            ).Transitions["NextDialogue"] = "Save 3";

            var menu = TutorialMenu(canvas, tutorial);
            Rewards(f, tutorial, "Rewards 1", "Tutorial_InitializeRewards1", dialogue, "Save 4");
            f.AddState("GoToMainMenu",
                new CallMethod { behaviour = menu, methodName = "Show", parameters = new object[] { false } },
                new FocusRectTransform { target = menu.transform.Find("Upgrade").GetComponent<RectTransform>(), showFocus = true }
            ).Transitions["UpgradeMount"] = "UpgradeMount";
            f.AddState("UpgradeMount", new FocusRectTransform { showFocus = false }, new CallMethod { behaviour = tutorial, methodName = "ShowUpgradeNotification" }).Transitions["NextStep"] = "Save 5";
            var steps = new[] { "NextStep", "ViewActiveAbility", "ViewPassiveAbility", "ItemTabPressed", "PotionPressed" };
            var buttons = new[] { "Active", "Passive", "Items", "Potion", "Battle" };
            for (var i = 0; i < steps.Length; i++)
            {
                f.AddState(steps[i], new CallMethod { behaviour = menu, methodName = "Show", parameters = new object[] { false } }, new FocusRectTransform { target = menu.transform.Find(buttons[i]).GetComponent<RectTransform>(), showFocus = true })
                    .Transitions[i + 1 < steps.Length ? steps[i + 1] : "GoToBattle"] = i + 1 < steps.Length ? steps[i + 1] : "Save 6";
            }
            f.AddState("GoToBattle",
                new FocusRectTransform { showFocus = false },
                new CallMethod { behaviour = menu, methodName = "Hide", parameters = new object[] { false } }
            ).Transitions["FINISHED"] = "Save 7";
            Rewards(f, tutorial, "Rewards 2", "Tutorial_InitializeRewards2", dialogue, "MainMenu");
            f.AddState("MainMenu",
                new CallMethod { behaviour = tutorial, methodName = "ForceMainMenuMusic" },
                new LoadLevel { levelName = "MainMenu" });
        }

        /// <summary>A reward step: the dialogue closes, the chest reveal opens with the step's rewards, each tap on it goes on (ChestOpenContinue) until it closes (GoToMainMenu).</summary>
        static void Rewards(Fsm f, TutorialManager tutorial, string name, string method, DialogueMenuUI dialogue, string next)
        {
            f.AddState(name,
                new CallMethod { behaviour = dialogue, methodName = "CloseDialogueWithoutSound" },
                new CallMethod { behaviour = tutorial, methodName = method }
            ).Transitions["ChestOpenContinue"] = name + " ChestOpenContinue";
            f.GetState(name).Transitions["GoToMainMenu"] = next;
            f.AddState(name + " ChestOpenContinue").Transitions["GoToMainMenu"] = next;
        }

        /// <summary>The tutorial's podium (GameObject "Podium", Doozy element "PodiumScreen") with its continue button.</summary>
        static UIElement TutorialPodium(Transform canvas)
        {
            var go = Ui("Podium", canvas, typeof(Animator), typeof(PodiumUI));
            var podium = go.GetComponent<PodiumUI>();
            podium.PodiumAnimator = go.GetComponent<Animator>();
            podium.PodiumPanel = Ui("Panel", go.transform);
            PodiumPlaces(podium);
            var button = Button("Continue", go.transform, null);
            podium.ButtonText = Label("Text", button.transform, "Continue");
            Engine.Wire(button.onClick, podium, "onClickedContinueButton");
            var element = go.AddComponent<UIElement>();
            element.elementName = "PodiumScreen";
            element.startHidden = true;
            return element;
        }

        /// <summary>The tutorial's main menu (Doozy element "TutorialMenu"): the collection's upgrade, ability, item and potion buttons and the battle button, each calling its TutorialManager method; the upgrade popup closes with NextStep.</summary>
        static UIElement TutorialMenu(Transform canvas, TutorialManager tutorial)
        {
            var go = Ui("TutorialMenu", canvas);
            foreach (var (name, method) in new[] { ("Upgrade", "UpgradeButtonPressed"), ("Active", "CollectionActivePressed"), ("Passive", "CollectionPassivePressed"), ("Items", "ItemTabPressed"), ("Potion", "PotionPressed"), ("Battle", "GoToBattleButtonPressed") })
            {
                var button = Button(name, go.transform, null);
                Label("Text", button.transform, name);
                Engine.Wire(button.onClick, tutorial, method);
            }
            var popup = Ui("UpgradePopup", canvas);
            Label("Text", popup.transform, "Boar");
            var close = Button("Close", popup.transform, null);
            Engine.Wire(close.onClick, tutorial, "ForceNextStepEvent");
            close.onClick.AddListener(() => popup.SetActive(false));
            popup.SetActive(false);
            tutorial.mountUpgradePopup = popup;
            var element = go.AddComponent<UIElement>();
            element.elementName = "TutorialMenu";
            element.disableWhenHidden = true;
            element.startHidden = true;
            return element;
        }

        /// <summary>The battle's HUD and the TutorialManager's inspector fields for it: the timer, the countdown, the score panel and fan points, the coins and gems, the mount slots that cool down, the name entry (Doozy element "NameEntry", returned), the prestige.</summary>
        static UIElement TutorialGameUi(Transform canvas, Transform hud, TutorialManager tutorial)
        {
            Blocker();
            tutorial.battleTimeText = Label("BattleTime", hud, "");
            tutorial.battleCountdown = Ui("Countdown", canvas, typeof(BattleCountDown)).GetComponent<BattleCountDown>();
            tutorial.battleCountdown.countText = Label("Text", tutorial.battleCountdown.transform, "");
            tutorial.battleCountdown.gameObject.SetActive(false);

            var scores = Ui("Scores", hud);
            tutorial.scoreDisplays = new[] { "Player", "Enemy1" }.Select((name, id) =>
            {
                var display = Ui(name, scores.transform, typeof(ScoreDisplay)).GetComponent<ScoreDisplay>();
                Set(display, "playerNameScoreText", Label("Text", display.transform, ""));
                Set(display, "currMountImage", Ui("Mount", display.transform, typeof(Image)).GetComponent<Image>());
                Set(display, "activePlayerMarker", Ui("Marker", display.transform, typeof(Image)).GetComponent<Image>());
                Set(display, "battlerId", id);
                return display;
            }).ToArray();
            var fanPoints = Ui("FanPoints", hud);
            GameObject.Find("UIFanPoints").GetComponent<UIFanPoints>().tutorialPanels = new[] { "You", "Ursus" }.Select((name, i) =>
            {
                var panel = Ui(i.ToString(), fanPoints.transform, typeof(UIFanPointPanel)).GetComponent<UIFanPointPanel>();
                panel.playerNameText = Label("Name", panel.transform, name);
                panel.fanpoint = Label("Points", panel.transform, "0");
                return panel;
            }).ToArray();

            var currency = hud.gameObject.AddComponent<CurrencyMonitor>();
            tutorial.coinsText = Label("Coins", hud, "0");
            tutorial.gemsText = Label("Gems", hud, "0");
            currency.currencylist.Add(new CurrencyMonitor.CurrencyTypeItem { type = CurrencyType.Gold, text = tutorial.coinsText });
            currency.currencylist.Add(new CurrencyMonitor.CurrencyTypeItem { type = CurrencyType.Gems, text = tutorial.gemsText });
            tutorial.fakePrestigeText = Label("Prestige", hud, "0");

            var slots = Ui("MountSlots", canvas);
            tutorial.mountCooldownSlot0 = CooldownSlot("Slot0", slots.transform);
            tutorial.mountCooldownSlot1 = CooldownSlot("Slot1", slots.transform);
            tutorial.mountCooldownSlot2 = CooldownSlot("Slot2", slots.transform);

            var names = Ui("NameEntry", canvas);
            tutorial.nameEntry = Ui("Input", names.transform, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            tutorial.nameEntry.textComponent = Label("Text", tutorial.nameEntry.transform, "");
            tutorial.nameEntryBG = tutorial.nameEntry.GetComponent<Image>();
            Engine.Wire(tutorial.nameEntry.onValueChanged, tutorial, "CheckNameInputtedSoFar");
            tutorial.invalidNameText = Label("Invalid", names.transform, "This name is not allowed.");
            tutorial.invalidNameText.gameObject.SetActive(false);
            var confirm = Button("Confirm", names.transform, null);
            Label("Text", confirm.transform, "OK");
            Engine.Wire(confirm.onClick, tutorial, "CheckValidName");
            tutorial.confirmNameButton = confirm.gameObject;
            var element = names.AddComponent<UIElement>();
            element.elementName = "NameEntry";
            element.disableWhenHidden = true;
            element.startHidden = true;
            ChestPopups();
            ChestIcons();
            var icons = ScriptableObject.CreateInstance<IconResource>();
            foreach (var n in new[] { "bar_exp_fill", "bar_exp_cap", "Boar", "Bear", "damage_potion" }) icons.iconResourceList.Add(Icon(n, n));
            AddIcons(icons);
            return element;
        }

        /// <summary>A player mount of a later battle: waits in the scene, switched off.</summary>

        static MountSelectSlot CooldownSlot(string name, Transform parent)
        {
            var slot = Ui(name, parent, typeof(MountSelectSlot)).GetComponent<MountSelectSlot>();
            slot.isTutorialSlot = true;
            slot.mountImage = Ui("Mount", slot.transform, typeof(Image)).GetComponent<Image>();
            slot.mountLevelText = Label("Level", slot.transform, "1");
            slot.mountButton = Button("Button", slot.transform, null);
            slot.mountCooldownImage = Ui("Cooldown", slot.transform, typeof(Image)).GetComponent<Image>();
            slot.mountCooldownImage.gameObject.SetActive(false);
            return slot;
        }

        /// <summary>The arena's health pack and speed-up pickups.</summary>
        public static void TutorialPickups()
        {
            TutorialPickup("HealthPack", PickupType.HealthPack, new Vector3(-20, 0, -10));
            TutorialPickup("SpeedUp", PickupType.Speedup, new Vector3(20, 0, -10));
        }

        static TutorialPickup TutorialPickup(string name, PickupType type, Vector3 position)
        {
            var go = new GameObject(name, typeof(SphereCollider), typeof(MeshRenderer));
            go.layer = 2;
            go.transform.position = position;
            go.GetComponent<SphereCollider>().isTrigger = true;
            var pickup = go.AddComponent<TutorialPickup>();
            pickup.myCollider = go.GetComponent<SphereCollider>();
            pickup.myRenderer = go.GetComponent<MeshRenderer>();
            pickup.pickupType = type;
            return pickup;
        }

        static Sprite Placeholder(string name)
        {
            return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
        }

        /// <summary>The trainer's dialogue (Doozy element "Dialogue"): speakers left and right, the text box that a tap finishes or moves on, the full-screen blocker.</summary>
        static DialogueMenuUI DialogueWindow(Transform canvas)
        {
            var window = Ui("Dialogue", canvas, typeof(CanvasGroup), typeof(DialogueMenuUI));
            var ui = window.GetComponent<DialogueMenuUI>();
            ui.canvasGroup = window.GetComponent<CanvasGroup>();
            var blocker = Button("Blocker", window.transform, null);
            Engine.Wire(blocker.onClick, ui, "Pressed");
            ui.fullScreenBlocker = blocker.gameObject;
            ui.speakerImage = Ui("SpeakerLeft", window.transform, typeof(Image)).GetComponent<Image>();
            ui.speakerImage.sprite = Placeholder("Trainer");
            ui.speakerImageRight = Ui("SpeakerRight", window.transform, typeof(Image)).GetComponent<Image>();
            ui.speakerImageRight.sprite = Placeholder("Trainer");
            var box = Button("Box", window.transform, null);
            Engine.Wire(box.onClick, ui, "Pressed");
            ui.dialogueText = Label("Text", box.transform, "");
            ui.nextArrowImage = Ui("NextArrow", box.transform, typeof(Image));
            var element = window.AddComponent<UIElement>();
            element.elementName = "Dialogue";
            element.startHidden = true;
            return ui;
        }

        /// <summary>The speech bubbles at the left of the screen and their entry prefab.</summary>
        static void SpeechBubbles(Transform canvas)
        {
            var window = Ui("SpeechBubbles", canvas, typeof(SpeechBubblesWindow)).GetComponent<SpeechBubblesWindow>();
            window.speechBubblesPanel = Ui("Panel", window.transform).transform;
            window.speechBubbleEntry = Engine.Prefab(() =>
            {
                var entry = Button("Bubble", null, null).gameObject.AddComponent<SpeechBubbleEntry>();
                Engine.Wire(entry.GetComponent<Button>().onClick, entry, "Pressed");
                entry.bubbleText = Label("Text", entry.transform, "");
                entry.tapToCloseText = Label("TapToClose", entry.transform, "Tap to close").gameObject;
                entry.tapToCloseText.SetActive(false);
                return entry.gameObject;
            });
        }

        /// <summary>The note at the bottom of the battle screen (Doozy element "BattleNote").</summary>
        static void BattleNote(Transform canvas)
        {
            var note = Ui("BattleNote", canvas, typeof(BattleNoteWindow));
            var window = note.GetComponent<BattleNoteWindow>();
            window.dialogueText = Label("Text", note.transform, "");
            window.noteUI = note.AddComponent<UIElement>();
            window.noteUI.elementName = "BattleNote";
            window.noteUI.disableWhenHidden = true;
            window.noteUI.startHidden = true;
        }

        /// <summary>The tutorial's splash: the story typed out and a fake loading bar that ends with the continue button.</summary>
        static GameObject TutorialSplash(Transform canvas)
        {
            var splash = Ui("TutorialSplash", canvas, typeof(Image), typeof(TutorialFakeLoadingBar));
            var story = Label("Story", splash.transform, "").gameObject.AddComponent<TypingEffect>();
            story.dialogueText = story.GetComponent<Text>();
            story.locId = "tutorial/splash_story";
            var bar = splash.GetComponent<TutorialFakeLoadingBar>();
            bar.loadingBarBorder = Ui("Border", splash.transform, typeof(Image));
            bar.loadingBar = Ui("LoadingBar", splash.transform, typeof(Slider)).GetComponent<Slider>();
            bar.continueButton = Button("Continue", splash.transform, null).gameObject;
            Label("Text", bar.continueButton.transform, "Continue");
            bar.continueButton.SetActive(false);
            var element = splash.AddComponent<UIElement>();
            element.elementName = "TutorialSplash";
            element.disableWhenHidden = true;
            return splash;
        }

        /// <summary>The fake match loading screen between the trainer's introduction and the first battle.</summary>
        static TutorialFakeLoadingUI MatchLoading(Transform canvas)
        {
            var loading = Ui("MatchLoading", canvas, typeof(Image), typeof(TutorialFakeLoadingUI)).GetComponent<TutorialFakeLoadingUI>();
            loading.loadingBar = Ui("LoadingBar", loading.transform, typeof(Slider)).GetComponent<Slider>();
            var element = loading.gameObject.AddComponent<UIElement>();
            element.elementName = "MatchLoading";
            element.disableWhenHidden = true;
            element.startHidden = true;
            return loading;
        }
    }
}
