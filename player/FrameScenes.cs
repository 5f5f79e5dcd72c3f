// The online battle's frame in BattleScene: the scene managers, the match loading screen and countdown, the mount selection, the fan points, the timer, the podium, the reward popup (its slots-full overlay opens the slots-full popup) and the new division popup.
using System.Linq;
using DoozyUI;
using GA;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The objects BattleSceneManager, BattleSceneUIManager and the battle's states bind.</summary>
        public static void BattleFrame(Transform canvas, MountSelectSlot[] slots)
        {
            Icons();
            ChestIcons();
            Blocker();
            Modules();
            NetplayArena();
            new GameObject("PlayerColor", typeof(PlayerColor));
            new GameObject("FanPointsLogic", typeof(FanPointsLogic));
            new GameObject("ArenaNotification", typeof(ArenaNotification));
            new GameObject("ArenaAudioListener", typeof(ArenaAudioListener));
            var spawner = new GameObject("MountSpawner", typeof(MountSpawner)).GetComponent<MountSpawner>();
            spawner.spawnPoints = new[] { new Vector3(-20, 0, -20), new Vector3(20, 0, -20), new Vector3(20, 0, 20), new Vector3(-20, 0, 20) }.Select((p, i) =>
            {
                var point = new GameObject("SpawnPoint" + i).transform;
                point.SetParent(spawner.transform, false);
                point.position = p;
                return point;
            }).ToArray();
            new GameObject("BattleSceneUIManager", typeof(BattleSceneUIManager));
            var manager = new GameObject("BattleSceneManager", typeof(BattleSceneManager)).GetComponent<BattleSceneManager>();

            var joystick = Ui("Joystick", canvas, typeof(Image), typeof(CnControls.SimpleJoystick), typeof(JoystickVisibility));
            Ui("Stick", joystick.transform, typeof(Image));
            manager.Joystick = joystick;

            var shoutout = Ui("Shoutout", canvas, typeof(ShoutoutManager)).GetComponent<ShoutoutManager>();
            shoutout.shoutoutText = Label("Text", shoutout.transform, "");

            Ui("MatchLoadingScreen", canvas, typeof(Image), typeof(MatchLoadingScreen));
            var countDown = Ui("CountDown", canvas, typeof(BattleCountDown)).GetComponent<BattleCountDown>();
            countDown.countText = Label("Count", countDown.transform, "");

            MountSelection(canvas, slots);
            var board = Ui("FanPoints", canvas, typeof(FanPointsBoardUI)).GetComponent<FanPointsBoardUI>();
            board.rows = Enumerable.Range(0, 4).Select(i => Label("Row" + i, board.transform, "")).ToArray();
            BattleTimer(canvas);
            Podium(canvas);
            CombinedReward(canvas);
            NewDivisionPopup(canvas);

            var rewardPanel = Element("RewardPanel", canvas, typeof(RewardPanel)).GetComponent<RewardPanel>();
            Set(rewardPanel, "UiElement", rewardPanel.GetComponent<UIElement>());
        }

        /// <summary>The mount menu's slots, made before the scene's canvas so that they wake before the menu hides them.</summary>
        public static MountSelectSlot[] MountSlots()
        {
            return Enumerable.Range(0, MountNames.Length - 1).Select(i =>
            {
                var slot = Ui("Slot" + i, null, typeof(MountSelectSlot)).GetComponent<MountSelectSlot>();
                slot.mountButton = Button("Button", slot.transform, null);
                slot.mountImage = Ui("Icon", slot.mountButton.transform, typeof(Image)).GetComponent<Image>();
                slot.mountLevelText = Label("Level", slot.mountButton.transform, "");
                slot.mountCooldownImage = Ui("Cooldown", slot.transform, typeof(Image)).GetComponent<Image>();
                return slot;
            }).ToArray();
        }

        /// <summary>The mount menu (Doozy element "MountSelection"; its slots wake before it hides them): a slot per mount of the player, the tip and the spawn button.</summary>
        static void MountSelection(Transform canvas, MountSelectSlot[] slots)
        {
            var icons = new GameObject("MountIconImages", typeof(MountIconImages)).GetComponent<MountIconImages>();
            icons.mountIcons = MountNames.Select(Art).ToArray();
            var menu = Ui("MountSelection", canvas, typeof(MountSelectUI)).GetComponent<MountSelectUI>();
            foreach (var slot in slots) slot.transform.SetParent(menu.transform, false);
            menu.slots = slots;
            menu.chosenMountImage = Ui("Chosen", menu.transform, typeof(Image)).GetComponent<Image>();
            menu.SelectedIndicator = Ui("Selected", menu.transform, typeof(Image));
            menu.TipText = Label("Tip", menu.transform, "");
            menu.spawnButton = Wired("Spawn", menu.transform, menu, "SpawnButtonPressed").gameObject;
            var element = menu.gameObject.AddComponent<UIElement>();
            element.elementName = "MountSelection";
            element.startHidden = true;
            Set(menu, "UiElement", element);
        }

        /// <summary>The match timer ("m:ss") and its last-seconds countdown.</summary>
        static void BattleTimer(Transform canvas)
        {
            var timer = Ui("BattleTimer", canvas, typeof(BattleTimerUI)).GetComponent<BattleTimerUI>();
            timer.panel = Ui("Panel", timer.transform);
            timer.timerText = Label("Time", timer.panel.transform, "");
            timer.countdownAnimator = Ui("Countdown", timer.transform, typeof(Animator)).GetComponent<Animator>();
            timer.countdownTimeText = Label("Count", timer.countdownAnimator.transform, "");
            timer.countdownMessageText = Label("Message", timer.countdownAnimator.transform, "");
        }

        /// <summary>The podium (Doozy element "PodiumScreen"): four places with name, score, colour, division and mount model, and the continue button.</summary>
        static void Podium(Transform canvas)
        {
            var podium = Element("PodiumScreen", canvas, typeof(PodiumUI), typeof(Animator)).GetComponent<PodiumUI>();
            Set(podium, "UiElement", podium.GetComponent<UIElement>());
            podium.PodiumAnimator = podium.GetComponent<Animator>();
            podium.PodiumPanel = Ui("Panel", podium.transform);
            PodiumPlaces(podium);
            var button = Button("Continue", podium.transform, null);
            podium.ButtonText = Label("Text", button.transform, "");
            Engine.Wire(button.onClick, podium, "onClickedContinueButton");
        }

        /// <summary>The podium's four places: name, score, division, colours and the mount's model.</summary>
        static void PodiumPlaces(PodiumUI podium)
        {
            var models = ScriptableObject.CreateInstance<ModelResource>();
            for (var m = 1; m < MountNames.Length; m++)
            {
                var name = MountNames[m];
                models.modelResourceList.Add(new ModelResource.Item { name = name, mountIndex = m, adjustmentScale = 1f, prefab = Engine.Prefab(() => Ui(name + "Model", null)) });
            }
            podium.players = Enumerable.Range(1, 4).Select(i =>
            {
                var place = Ui("Place" + i, podium.PodiumPanel.transform, typeof(PodiumPosition)).GetComponent<PodiumPosition>();
                place.playerNameText = Label("Name", place.transform, "");
                place.cheersText = Label("Score", place.transform, "");
                place.DivisionImage = Ui("Division", place.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                place.colorBackground = Ui("Colour", place.transform, typeof(Image)).GetComponent<Image>();
                place.darkenBackground = Ui("Darken", place.transform, typeof(Image)).GetComponent<Image>();
                place.modelContainer = Ui("Model", place.transform).transform;
                place.modelResource = models;
                place.localColor = Color.yellow;
                place.opponentColor = Color.gray;
                return place;
            }).ToArray();
        }

        /// <summary>The reward popup after the podium (Doozy element "RewardPopUp"): its panel (gold, chest, prestige bar, divisions and arenas, slots-full overlay), shown and hidden as a whole, and continue.</summary>
        static void CombinedReward(Transform canvas)
        {
            var reward = Element("RewardPopUp", canvas, typeof(CombinedRewardPopup)).GetComponent<CombinedRewardPopup>();
            var t = Ui("Panel", reward.transform).transform;
            reward.UiElement = reward.GetComponent<UIElement>();
            System.Func<string, Image> image = n => Ui(n, t, typeof(Image)).GetComponent<Image>();
            System.Func<string, Slider> slider = n => Ui(n, t, typeof(Slider)).GetComponent<Slider>();
            System.Func<string, UIElement> element = n =>
            {
                var e = Ui(n, t, typeof(Image), typeof(UIElement)).GetComponent<UIElement>();
                e.elementName = n;
                return e;
            };
            reward.lastArena = image("LastArena");
            reward.nextArena = image("NextArena");
            reward.nextArenaDistantContainer = Ui("NextArenaDistant", t);
            reward.nextArenaDistantImage = Ui("Image", reward.nextArenaDistantContainer.transform, typeof(Image)).GetComponent<Image>();
            reward.rewardChest = Ui("RewardChest", t);
            reward.chest = Ui("Chest", reward.rewardChest.transform, typeof(Image)).GetComponent<Image>();
            reward.gold = Label("Gold", t, "");
            reward.fans = Label("Fans", t, "");
            reward.fanChangeAddContainer = Ui("FanAdd", t);
            reward.fanChangeAdd = Label("Text", reward.fanChangeAddContainer.transform, "");
            reward.fanChangeSubtractContainer = Ui("FanSubtract", t);
            reward.fanChangeSubtract = Label("Text", reward.fanChangeSubtractContainer.transform, "");
            reward.firstSlider = slider("FirstSlider");
            reward.mainSlider = slider("MainSlider");
            reward.lastSlider = slider("LastSlider");
            reward.lastDivLogo = image("LastDivision");
            reward.nextDivLogo = image("NextDivision");
            reward.anchorPrevious = Ui("AnchorPrevious", t).GetComponent<RectTransform>();
            reward.anchorNext = Ui("AnchorNext", t).GetComponent<RectTransform>();
            reward.nextArenaGlow = image("NextArenaGlow");
            reward.nextPointGlow = image("NextPointGlow");
            reward.nextDivGlow = image("NextDivisionGlow");
            reward.nextArenaGlowAnimatedElement = element("NextArenaGlowAnim");
            reward.nextPointGlowAnimatedElement = element("NextPointGlowAnim");
            reward.nextDivGlowAnimatedElement = element("NextDivisionGlowAnim");
            reward.divisionUpParticles = Ui("DivisionUp", t, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            reward.fullChestOverlay = element("FullChest");
            var slotsFull = Button("SlotsFull", reward.fullChestOverlay.transform, null).gameObject.AddComponent<ShowNotificationButton>();
            slotsFull.doozyPrefabName = "PopupChestSlotsFull";
            Engine.Wire(slotsFull.GetComponent<Button>().onClick, slotsFull, "OpenNotification");
            Wired("Continue", reward.transform, reward, "OnContinueButton");
        }
    }
}
