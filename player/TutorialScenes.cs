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
            for (var n = 1; n <= 7; n++)
            {
                load.Transitions["Save" + n] = "Save " + n;
                f.AddState("Save " + n,
                    new CallMethod { behaviour = splash.GetComponent<UIElement>(), methodName = "Hide", parameters = new object[] { false } },
                    new CallMethod { behaviour = black, methodName = "Hide", parameters = new object[] { false } });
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
            ).Transitions["LoadingComplete"] = "Battle1";
            f.AddState("Battle1",
                new CallMethod { behaviour = loading.GetComponent<UIElement>(), methodName = "Hide", parameters = new object[] { false } },
                new DisplayDialogueBubble { bubbleText = "move_tip" },
                new DisplayBattleBottomNote { messageText = "skill_note" },
                new ActivateUnityUIButton { uiButton = itemButton, activate = true },
                new CallMethod { behaviour = tutorial, methodName = "StartBattleTimer" },
                new RecordAnalytics { analyticsKey = "03_FirstBattle" }
            ).Transitions["BattleOver"] = "Name Entry";
            f.AddState("Name Entry",
                new ChangeDialogueText { showDialogue = false },
                new CallMethod { behaviour = names, methodName = "Show", parameters = new object[] { false } }
            ).Transitions["GoodName"] = "Name Entered";
            f.GetState("Name Entry").Transitions["BadName"] = "Name Entry";
            f.AddState("Name Entered",
                new CallMethod { behaviour = names, methodName = "Hide", parameters = new object[] { false } },
                new CallMethod { behaviour = dialogue.GetComponent<UIElement>(), methodName = "Show", parameters = new object[] { false } },
                new CallMethod { behaviour = tutorial, methodName = "SetNameEnteredDialogue" }
            );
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
            GameObject.Find("UIFanPoints").GetComponent<UIFanPoints>().tutorialPointTexts = new[] { Label("0", fanPoints.transform, "0"), Label("1", fanPoints.transform, "0") };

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
            ChestRevealPopup();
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

        /// <summary>The chest reveal the reward steps open (PopupChestUnlock), as little as its opening binds.</summary>
        static void ChestRevealPopup()
        {
            RegisterPopup("PopupChestUnlock", (body, observer) =>
            {
                var reveal = body.GetComponent<PopupChestUnlock>();
                reveal.popup = observer;
                reveal.root = observer.element;
                reveal.chestAnimator = Ui("Chest", body.transform, typeof(Animator)).GetComponent<Animator>();
                reveal.chestImage = Ui("ChestImage", body.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                reveal.chestImageGlow = Ui("ChestGlow", body.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                reveal.chestOpenImage = Ui("ChestOpen", body.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                reveal.chestOpenImageGlow = Ui("ChestOpenGlow", body.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                reveal.textRewardItemCount = Label("Count", body.transform, "");
                reveal.textRewardItemCountTotal = Label("Total", body.transform, "");
            }, typeof(PopupChestUnlock));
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
