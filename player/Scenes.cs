// The game's scenes and Resources prefabs, built with the game's own components in place of the engine's scene files.
using System;
using System.Linq;
using System.Reflection;
using GA;
using GA.Modules.Currency;
using GA.Modules.Mount;
using GA.Modules.Prestige;
using GA.UI;
using GA.UI.Widgets;
using Prirofen.BuildTools;
using Prirofen.Core;
using Prirofen.Framework;
using Prirofen.Gamesparks.Modules.Inventory;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        public const string First = "SplashLogin";

        public static void Register()
        {
            Engine.RegisterScene("SplashLogin", SplashLogin);
            Engine.RegisterScene("MainMenu", MainMenu);
            Engine.RegisterScene("PrirofenCore", PrirofenCore);
            Engine.RegisterScene("Tutorial", Tutorial);
            Engine.RegisterScene("MatchLoadingScene", MatchLoadingScene);
            Engine.RegisterScene("BattleScene", BattleScene);
            Engine.RegisterScene("ShoutoutDebug", ShoutoutDebug);
            Engine.RegisterScene("AnimDebug", AnimDebug);
            RegisterArenaResources();
            RegisterNetplay();
            RegisterCoreResources();
            Engine.RegisterResource(BuildData.RESOURCE_PATH, () =>
            {
                var build = ScriptableObject.CreateInstance<BuildData>();
                build.buildDate = "2026-12-10";
                return build;
            });
            RegisterPopups();
        }

        /// <summary>Loads a scene as the game reaches it: after the first scene has left its GameManager object behind.</summary>
        public static void Arrive(string scene)
        {
            GameManagerObject(ProdInfo());
            Engine.Step();
            Engine.LoadScene(scene);
        }

        /// <summary>Sets an inspector field, public or [SerializeField], as the scene file would.</summary>
        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f == null) continue;
                f.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Adds an icon set to the scene's IconResourceContainer, made on first use.</summary>
        public static void AddIcons(IconResource icons)
        {
            var go = GameObject.Find("Icons") ?? new GameObject("Icons", typeof(IconResourceContainer));
            var container = go.GetComponent<IconResourceContainer>();
            container.resources = container.resources.Concat(new[] { icons }).ToArray();
        }

        static GameObject Popup(string name, string title)
        {
            var popup = Ui(name, null, typeof(Image));
            Label("Title", popup.transform, title);
            return popup;
        }

        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        public static Text Label(string name, Transform parent, string text)
        {
            var label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Button(string name, Transform parent, Action onClick)
        {
            var button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            if (onClick != null) button.onClick.AddListener(() => onClick());
            return button;
        }

        public static void RegisterCoreResources()
        {
            Engine.RegisterResource("core/uiBlock", () => Engine.Prefab(() =>
            {
                var block = Ui("uiBlock", null, typeof(Image), typeof(UiBlock), typeof(Button));
                block.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
                Engine.Wire(block.GetComponent<Button>().onClick, block.GetComponent<UiBlock>(), "OnClick");
                return block;
            }));
            Engine.RegisterResource("popups/Popup", () => Engine.Prefab(() =>
            {
                var popup = Ui("Popup", null, typeof(Image), typeof(PopupBase));
                Label("Title", popup.transform, "Popup");
                Engine.Wire(Button("Close", popup.transform, null).onClick, popup.GetComponent<PopupBase>(), "Close");
                return popup;
            }));
            foreach (var name in new[] { "Home", "Shop" })
            {
                Engine.RegisterResource("ui/" + name, () => Engine.Prefab(() =>
                {
                    var ui = Ui(name, null, typeof(UiBase));
                    Label("Title", ui.transform, name);
                    return ui;
                }));
            }
        }

        /// <summary>The Prirofen framework's UI root (JalviLio) with its UiManagers, PopupManager and effect pool, and buttons that open their screens.</summary>
        public static JalviLio JalviLioRoot()
        {
            var canvas = Ui("Canvas", null, typeof(Canvas), typeof(JalviLio));
            var root = canvas.GetComponent<JalviLio>();
            var ui = Ui("UiRoot", canvas.transform, typeof(UiManager)).GetComponent<UiManager>();
            var popups = Ui("PopupRoot", canvas.transform, typeof(PopupManager)).GetComponent<PopupManager>();
            Set(root, "uiScene", ui);
            Set(root, "uiOverlay", Ui("Overlay", canvas.transform, typeof(UiManager)).GetComponent<UiManager>());
            Set(root, "popupManager", popups);
            Set(root, "effectPool", Ui("Effects", canvas.transform, typeof(ObjectPool)).GetComponent<ObjectPool>());
            Set(root, "mainCanvas", canvas.GetComponent<Canvas>());
            Button("OpenHome", canvas.transform, () => ui.OpenUI("Home"));
            Button("OpenShop", canvas.transform, () => ui.OpenUI("Shop"));
            Button("OpenPopup", canvas.transform, () => popups.OpenPopup("Popup"));
            return root;
        }

        public static void PrirofenCore()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            JalviLioRoot();
        }

        public static ProductionInfo ProdInfo()
        {
            var info = ScriptableObject.CreateInstance<ProductionInfo>();
            info.builtTypeCode = "dev";
            info.devMode = ProductionInfo.DevMode.Development;
            info.gcmSenderID = "0";
            return info;
        }

        /// <summary>The objects the game keeps for its whole run: GameManager with its inspector data and the services beside it.</summary>
        public static GameManager GameManagerObject(ProductionInfo prodInfo)
        {
            var go = new GameObject("GameManager", typeof(GameManager), typeof(GSGANet), typeof(NotificationHelper), typeof(ApiKeyLibrary), typeof(GameSparksMonitor), typeof(DoozyHelper), typeof(GA.Social.PushNotificationManager));
            var manager = go.GetComponent<GameManager>();
            manager.prodInfo = prodInfo;
            manager.languageSettings.defaultLanguage = LangEnums.English;
            go.GetComponent<GSGANet>().globalSettings = manager.globalSettings;
            go.GetComponent<ApiKeyLibrary>().keyLists.Add(new ApiKeyLibrary.ApiKeyList { buildType = prodInfo.builtTypeCode, apiKeys = new System.Collections.Generic.List<ApiKeyLibrary.ApiKeyItem>() });
            AnalyticsObjects(manager);
            VideoObjects(manager);
            StoreServices(manager);
            return manager;
        }

        /// <summary>The analytics on the GameManager object: the manager with its systems, the Unity Analytics senders.</summary>
        public static void AnalyticsObjects(GameManager manager)
        {
            var analytics = new GameObject("Analytics", typeof(UnityAnalyticsManager), typeof(UnityAnalyticsJsonParser));
            analytics.transform.SetParent(manager.transform);
            var systems = new GameObject("AnalyticSystems", typeof(GA.Analytic.AnalyticManager), typeof(AnalyticSystemGameSparks), typeof(AnalyticSystemCoolaData), typeof(AnalyticSystemFlurry), typeof(AnalyticSystemUnity));
            systems.transform.SetParent(manager.transform);
            manager.analyticManager = systems.GetComponent<GA.Analytic.AnalyticManager>();
            foreach (var system in systems.GetComponents<GA.Analytic.AnalatyicSystem>())
            {
                system.analyticActive = true;
                manager.analyticManager.analyticSystems.Add(system);
            }
            systems.GetComponent<AnalyticSystemCoolaData>().serviceEndPoint = "https://api.cooladata.com";
        }

        /// <summary>The analytics hub of a scene: it listens in Start, after the level load has cleaned the listeners.</summary>
        public static void AnalyticsHub()
        {
            new GameObject("AnalyticsHub", typeof(AnalyicEventTrigger));
        }

        /// <summary>The debug tools of a scene: the FPS display, the general debugger (H: no console log, F: the FPS camera), the touch disabler (D) with the objects it removes.</summary>
        public static void DebugTools()
        {
            var fpsCamera = new GameObject("FPSCamera", typeof(Camera)).GetComponent<Camera>();
            fpsCamera.enabled = false;
            var tools = new GameObject("DebugTools", typeof(FPSDisplay), typeof(GeneralDebugger), typeof(TouchDisable));
            Set(tools.GetComponent<TouchDisable>(), "objs", new UnityEngine.Object[] { new GameObject("DebugOverlay") });
        }

        /// <summary>The Everyplay recording and search on the GameManager object; its searches reach the Everyplay web API stand-in.</summary>
        public static void VideoObjects(GameManager manager)
        {
            var video = new GameObject("Everyplay", typeof(GA.Systems.Video.EveryplayManager), typeof(EveryplayThumbnailPool));
            video.transform.SetParent(manager.transform);
            var everyplay = video.GetComponent<GA.Systems.Video.EveryplayManager>();
            everyplay.everyplaySettings = ScriptableObject.CreateInstance<EveryplaySettings>();
            everyplay.everyplaySettings.gameId = "1001";
            everyplay.urlTemplate = EveryplayApi.Address + "search?type=video&sort=created_at:desc&game_id={0}&limit={1}&offset={2}";
            MatchRecording(manager);
        }

        /// <summary>The replay screen (a Doozy element, opened by the Replays button): own and community videos, the player, the highlight panel, share.</summary>
        public static VideoReplayUI VideoReplayScreen(Transform canvas)
        {
            var screen = Ui("VideoReplay", canvas, typeof(DoozyUI.UIElement), typeof(GA.Analytic.ScreenTracker), typeof(VideoReplayUI));
            screen.SetActive(false);
            Button("Replays", canvas, () => screen.GetComponent<DoozyUI.UIElement>().Show(false));
            var tracker = screen.GetComponent<GA.Analytic.ScreenTracker>();
            tracker.screenID = "video_replay";
            tracker.onSceneStart = true;
            tracker.onElementShow = true;
            var ui = screen.GetComponent<VideoReplayUI>();
            ui.videoPlayer = Ui("VideoPlayer", screen.transform, typeof(MediaPlayerCtrl)).GetComponent<MediaPlayerCtrl>();
            ui.LoadingAnimation = Ui("Loading", screen.transform);
            ui.fadeableUI = Ui("Fadeable", screen.transform, typeof(CanvasGroup));
            ui.PlayerTitleText = Label("Title", ui.fadeableUI.transform, "{0}'s replays").gameObject;
            ui.selectionTab = Ui("Tab", ui.fadeableUI.transform);
            ui.tabUpArrow = Button("TabUp", ui.selectionTab.transform, ui.clickTab).gameObject;
            ui.tabDownArrow = Button("TabDown", ui.selectionTab.transform, ui.clickTab).gameObject;
            ui.ContentSizeFitter = Ui("Grids", ui.selectionTab.transform, typeof(ContentSizeFitter));
            ui.userVidGrid = Ui("MyVideos", ui.ContentSizeFitter.transform);
            ui.communityVidGrid = Ui("Community", ui.ContentSizeFitter.transform);
            ui.vidPrefab = VideoEntryTemplate(ui);
            ui.ShareVidPrefab = Button("Share", ui.fadeableUI.transform, null).gameObject;
            ui.pauseImage = Button("Pause", ui.fadeableUI.transform, ui.pauseAndPlayControl).gameObject;
            ui.playImage = Button("Play", ui.fadeableUI.transform, ui.pauseAndPlayControl).gameObject;
            ui.HighlightSection = Ui("Highlight", ui.fadeableUI.transform);
            ui.HighlightPlayername = Label("Name", ui.HighlightSection.transform, "").gameObject;
            ui.HighlightDivIcon = Ui("Division", ui.HighlightSection.transform, typeof(Image), typeof(IconImage));
            ui.HighlightTags = Label("Tags", ui.HighlightSection.transform, "").gameObject;
            ui.clickBlocker = Ui("ClickBlocker", screen.transform);
            return ui;
        }

        static GameObject VideoEntryTemplate(VideoReplayUI ui)
        {
            var entry = Ui("VideoEntry", ui.transform, typeof(Image), typeof(Button), typeof(VideoEntry)).GetComponent<VideoEntry>();
            entry.videoReplayUI = ui;
            entry.UserName = Label("UserName", entry.transform, "");
            entry.Prestige = Label("Prestige", entry.transform, "");
            entry.Tags = Label("Tags", entry.transform, "");
            entry.PrestigeImage = Ui("Division", entry.transform, typeof(Image), typeof(IconImage)).GetComponent<Image>();
            entry.Thumbnail = Ui("Thumbnail", entry.transform, typeof(Image)).GetComponent<Image>();
            entry.LoadingAnimation = ui.LoadingAnimation;
            Engine.Wire(entry.GetComponent<Button>().onClick, entry, "onClick");
            entry.gameObject.SetActive(false);
            return entry.gameObject;
        }

        /// <summary>The data modules: each scene holds its own, listening for the backend's data updates.</summary>
        public static void Modules()
        {
            new GameObject("Modules", typeof(CurrencyWalletModule), typeof(PrestigeWalletModule), typeof(MountModule), typeof(ConsumableModule), typeof(GA.Modules.Achievement.AchievmentModule));
        }

        /// <summary>The bulletin board's module; it keeps the posts the backend pushes (also right after login, in SplashLogin).</summary>
        public static void Bulletin()
        {
            new GameObject("Bulletin", typeof(Prirofen.Gamesparks.Modules.Bulletin.BulletinModule));
        }

        /// <summary>The league module (board updates from the backend's challenge messages) and the bulletin board.</summary>
        public static void League()
        {
            new GameObject("League", typeof(Prirofen.Gamesparks.Modules.League.LeagueModule));
            Bulletin();
        }

        /// <summary>A button that opens the platform's achievements list.</summary>
        public static void Social(Transform canvas)
        {
            var show = Button("Achievements", Ui("Social", canvas).transform, null).gameObject.AddComponent<ShowAchievements>();
            Engine.Wire(show.GetComponent<Button>().onClick, show, "ShowNativeAchievements");
        }

        public static LoginProcess SplashUi()
        {
            var canvas = Ui("Canvas", null, typeof(Canvas));
            var splash = Ui("Splash", canvas.transform, typeof(LoginProcess), typeof(SplashLoading), typeof(SplashFlow));
            var bar = Ui("LoadingBar", splash.transform, typeof(LoadingBar));
            var slider = Ui("Slider", bar.transform, typeof(Slider)).GetComponent<Slider>();
            bar.GetComponent<LoadingBar>().LoadingSliderFill = slider;

            var login = splash.GetComponent<LoginProcess>();
            login.nextScene = "MainMenu";
            login.tutorialScene = "Tutorial";
            login.enableTutorial = false;
            login.completeDelay = 1f;
            login.loading = splash.GetComponent<SplashLoading>();
            login.loading.loadingbar = bar.GetComponent<LoadingBar>();
            var flow = splash.GetComponent<SplashFlow>();
            flow.loginProcess = login;
            flow.splashLoading = login.loading;
            return login;
        }

        public static void SplashLogin()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var prodInfo = ProdInfo();
            GameManagerObject(prodInfo);
            AnalyticsHub();
            new GameObject("GameSparksMonitorSceneTimer", typeof(GameSparksMonitorSceneTimer));
            Blocker();
            Modules();
            Bulletin();
            StoreListing();
            ChestModuleObject();
            SplashUi();
        }

        public static void MainMenu()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            Modules();
            Blocker();
            var canvas = Ui("Canvas", null, typeof(Canvas));
            League();
            Social(canvas.transform);
            SocialPanel(canvas.transform);
            MainMenuUi(canvas.transform);
            Chests(canvas.transform);
            MountCollection(canvas.transform);
            Menu(canvas.transform);
            Store(canvas.transform);
            LeagueScreens(canvas.transform);
            var profile = Ui("Profile", canvas.transform);
            var version = Label("Version", profile.transform, "").gameObject.AddComponent<ServerModeSettingsScreen>();
            version.text = version.GetComponent<Text>();
            version.prodInfo = MonoSingleton<GameManager>.Get.prodInfo;
            Label("PlayerId", profile.transform, "").gameObject.AddComponent<GameSparksIDText>();
            Label("DisplayName", profile.transform, "").gameObject.AddComponent<DisplayName>();

            var language = Ui("Language", canvas.transform);
            var title = Label("Title", language.transform, "Language").gameObject.AddComponent<LocalizeTextOnAppearance>();
            title.targetText = title.GetComponent<Text>();
            title.category = "Settings";
            foreach (var code in new[] { "en", "ko" })
            {
                var item = Button(code, language.transform, null).gameObject.AddComponent<LangItem>();
                Set(item, "buttonText", Label("Text", item.transform, ""));
                item.Set(code, I2.Loc.LocalizationManager.GetLanguageFromCode(code));
                Engine.Wire(item.GetComponent<Button>().onClick, item, "OnClick");
            }
            VideoReplayScreen(canvas.transform);
            NetworkMainMenu(canvas.transform);
            AnalyticsHub();
            DebugTools();
        }

        #region Tutorial
        /// <summary>The offline arena: the player's mount and a bot mount (asleep until the FSM's battle wakes them), the camera, the joystick, the skill button, a crystal and walls.</summary>
        public static void Tutorial()
        {
            var camera = new GameObject("Main Camera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 20, -22);
            camera.transform.rotation = Quaternion.Euler(45, 0, 0);
            var mountCamera = camera.AddComponent<MountCamera>();
            Set(mountCamera, "followDistance", 25f);
            Set(mountCamera, "followSpeed", 4f);
            mountCamera.shakeEventData = ShakeData();

            var tutorial = new GameObject("TutorialManager", typeof(TutorialManager)).GetComponent<TutorialManager>();
            tutorial.buffPickupsManager = new GameObject("BuffPickupsManager", typeof(BuffPickupsManager)).GetComponent<BuffPickupsManager>();
            new GameObject("BattleSceneManager", typeof(BattleSceneManager)).GetComponent<BattleSceneManager>().enabled = false;
            new GameObject("ParticleGenerator", typeof(ParticleGenerator));
            new GameObject("ArenaNotification", typeof(ArenaNotification));
            new GameObject("InstantiateManager", typeof(InstantiateManager)).GetComponent<InstantiateManager>().destructibleObjUIPrefab = DestructibleBar();
            new GameObject("PlayerColor", typeof(PlayerColor));
            new GameObject("UIFanPoints", typeof(UIFanPoints));

            var slots = PickerSlots();
            var canvas = Ui("Canvas", null, typeof(Canvas));
            var shoutout = Ui("Shoutout", canvas.transform, typeof(ShoutoutManager)).GetComponent<ShoutoutManager>();
            shoutout.shoutoutText = Label("Text", shoutout.transform, "");
            tutorial.shoutout = shoutout;
            Ui("Joystick", canvas.transform, typeof(Image), typeof(CnControls.SimpleJoystick));

            Wall("WallNorth", new Vector3(0, 0, 60), new Vector3(120, 4, 2));
            Wall("WallSouth", new Vector3(0, 0, -60), new Vector3(120, 4, 2));
            Wall("WallEast", new Vector3(60, 0, 0), new Vector3(2, 4, 120));
            Wall("WallWest", new Vector3(-60, 0, 0), new Vector3(2, 4, 120));

            var boar = Mount("Tut_Player_Boar0", GA.Db.MountType.Boar, typeof(MountBoarAttack), true, 0, new Vector3(0, 0, -10));
            var bot = Mount("Tut_Bot_Bear", GA.Db.MountType.Bear, typeof(MountBearAttack), false, 1, new Vector3(0, 0, 10));
            tutorial.crystalStats = Crystal("Crystal", new Vector3(20, 0, 0)).GetComponent<DestructibleObject>();
            Arena();
            TutorialUi(canvas.transform);
            MountPicker(slots);
            boar.SetActive(false);
            bot.SetActive(false);
        }

        public static GameObject Wall(string name, Vector3 position, Vector3 size)
        {
            var wall = new GameObject(name, typeof(BoxCollider));
            wall.layer = LayerValues.Wall;
            wall.transform.position = position;
            wall.GetComponent<BoxCollider>().size = size;
            return wall;
        }

        /// <summary>The numbers of each arena mount, as the MountSettings inspector holds them: stats, attack, movement, the active skill first, then the passive ones.</summary>
        public static void MountNumbers(GA.Db.MountType type, out GA.Db.StatsSettings stats, out GA.Db.AttackSettings attack, out GA.Db.MovementSettings move, out GA.Db.Skill[] skills)
        {
            stats = new GA.Db.StatsSettings { maxHp = 600, maxArmor = 100, maxRage = 100 };
            attack = new GA.Db.AttackSettings { attackAngle = 120, attackRange = 3, attackRate = 1, attackDamage = 50 };
            move = new GA.Db.MovementSettings { moveSpeed = 6, rotationSpeed = 10, bodyWidth = 1 };
            var active = new GA.Db.Skill { cooldown = 8, effect_duration = 4, cooldown_charging_rate = 1 };
            var passive = new GA.Db.Skill { skillType = GA.Db.SkillType.Default, cooldown_charging_rate = 1 };
            switch (type)
            {
                case GA.Db.MountType.Boar: active.skillType = GA.Db.SkillType.GainLifeSteal; passive.skillType = GA.Db.SkillType.GainDamage; passive.damage = 1.5f; passive.atkspeed_plus = 1.2f; break;
                case GA.Db.MountType.Bear: stats.maxHp = 800; attack.attackDamage = 60; attack.attackRate = 0.8f; move.moveSpeed = 5; active.skillType = GA.Db.SkillType.Charge; active.damage = 150; active.effect_duration = 0; passive.skillType = GA.Db.SkillType.Cripple; passive.speed_plus = 30; passive.effect_duration = 2; break;
                case GA.Db.MountType.Dragon: attack.attackRange = 6; active.skillType = GA.Db.SkillType.Firewall; break;
                case GA.Db.MountType.Wolf: move.moveSpeed = 7; active.skillType = GA.Db.SkillType.Pounce; active.offset_distance = 6; passive.skillType = GA.Db.SkillType.Backstab; passive.damage = 50; break;
                case GA.Db.MountType.Horse: move.moveSpeed = 8; active.skillType = GA.Db.SkillType.BoltForm; active.offset_distance = 8; active.damage = 20; break;
                case GA.Db.MountType.Spider: attack.attackRange = 5; active.skillType = GA.Db.SkillType.WebBallDropping; break;
                case GA.Db.MountType.Scorpion: active.skillType = GA.Db.SkillType.Burrow; passive.skillType = GA.Db.SkillType.Sting; passive.damage = 100; break;
                case GA.Db.MountType.Phoenix: active.skillType = GA.Db.SkillType.DiveForward; active.offset_distance = 8; break;
                case GA.Db.MountType.Unicorn: attack.attackRange = 6; active.skillType = GA.Db.SkillType.RainbowBeam; break;
            }
            skills = passive.skillType == GA.Db.SkillType.Default ? new[] { active } : new[] { active, passive };
        }

        /// <summary>A mount's body as its prefabs share it: the root with its settings, stats, animation and flash, the fire point, the attack trigger, the model and its effects.</summary>
        public static GameObject MountBody(string name, GA.Db.MountType type, bool isPlayer, Vector3 position)
        {
            var root = new GameObject(name);
            root.tag = "MountRoot";
            root.layer = LayerValues.Mount;
            root.transform.position = position;
            root.AddComponent<SphereCollider>().radius = 1f;

            var model = new GameObject("Model", typeof(Animator), typeof(MeshRenderer));
            model.tag = "MountModel";
            model.transform.SetParent(root.transform, false);
            var fire = new GameObject("FirePoint");
            fire.transform.SetParent(root.transform, false);
            fire.transform.localPosition = new Vector3(0, 1, 0);
            var relay = new GameObject("TriggerRelay", typeof(SphereCollider), typeof(TriggerRelay));
            relay.layer = 2;
            relay.transform.SetParent(root.transform, false);
            relay.GetComponent<SphereCollider>().isTrigger = true;
            var fx = new GameObject("Particles", typeof(ParticleManager));
            fx.transform.SetParent(root.transform, false);
            foreach (var n in new[] { "MountDie", "MountAttack", "MountSkill", "MountStunned", "MountSlowdown", "MountPoisoned" })
                new GameObject(n, typeof(ParticleSystem)).transform.SetParent(fx.transform, false);

            MountNumbers(type, out var stats, out var attackSettings, out var move, out var skillList);
            var settings = root.AddComponent<MountSettings>();
            Set(settings, "mountType", type);
            Set(settings, "statsSettings", stats);
            Set(settings, "attackSettings", attackSettings);
            Set(settings, "movementSettings", move);
            Set(settings, "skillSettings", new GA.Db.SkillSettings { skillList = skillList });
            Set(settings, "itemSettings", new GA.Db.ItemSettings { itemList = new GA.Db.Item[0] });
            Set(settings, "itemSkillSettings", new GA.Db.SkillSettings { skillList = new GA.Db.Skill[0] });

            var mountStats = root.AddComponent<MountStats>();
            Set(mountStats, "mountSettings", settings);
            mountStats.localMount = isPlayer;
            root.AddComponent<MountAnimManager>();
            var flash = root.AddComponent<FlashEffectHandler>();
            flash.targetRenderers = new Renderer[] { model.GetComponent<MeshRenderer>() };
            flash.flashEffectData = FlashData();
            return root;
        }

        /// <summary>An arena mount as its prefab holds it: the root with its components, the fire point, the attack trigger, the model and its effects.</summary>
        public static GameObject Mount(string name, GA.Db.MountType type, Type attack, bool isPlayer, int battlerId, Vector3 position)
        {
            var root = MountBody(name, type, isPlayer, position);
            var mountStats = root.GetComponent<MountStats>();
            var flash = root.GetComponent<FlashEffectHandler>();
            var fx = root.transform.Find("Particles");
            var model = root.transform.Find("Model");

            var manager = root.AddComponent<MountManager>();
            Set(manager, "mountStats", mountStats);
            Set(manager, "particleManager", fx.GetComponent<ParticleManager>());
            Set(manager, "flashEffect", flash);
            Set(manager, "destroyOnDeath", false);
            manager.isOfflineMount = true;
            manager.isPlayer = isPlayer;
            manager.isRespawnable = !isPlayer;
            manager.battlerId = battlerId;

            var skills = root.GetComponent<MountSkillManager>();
            if (isPlayer) Set(skills, "skillBtns", SkillButtons());
            var mountAttack = (MountAttack)root.AddComponent(attack);
            mountAttack.Tutorial_Animator = model.GetComponent<Animator>();
            if (isPlayer) root.AddComponent<MountMovement>();
            else root.AddComponent<MountMovementBot>().botType = MountMovementBot.BotType.Smart;
            return root;
        }

        /// <summary>The player's skill buttons (root_skills): one button per skill, named by its index.</summary>
        static GameObject SkillButtons()
        {
            return Engine.Prefab(() =>
            {
                var root = Ui("root_skills", null, typeof(Canvas));
                var button = Ui("0", root.transform, typeof(Image), typeof(SkillBtnLogic));
                var block = Ui("BearChargeBlock", button.transform, typeof(Image));
                block.SetActive(false);
                Set(button.GetComponent<SkillBtnLogic>(), "bearChargeBlock", block);
                Set(button.GetComponent<SkillBtnLogic>(), "iconArray", new Sprite[0]);
                return root;
            });
        }

        public static GameObject Crystal(string name, Vector3 position)
        {
            var crystal = new GameObject(name, typeof(SphereCollider), typeof(Animator));
            crystal.layer = LayerValues.Destructible;
            crystal.transform.position = position;
            var destructible = crystal.AddComponent<DestructibleObject>();
            destructible.crystalAnimator = crystal.GetComponent<Animator>();
            destructible.crystalSpawnAnimation = "Spawn";
            return crystal;
        }

        /// <summary>The crystal's HP bar (DestructibleObjBar) with its container, bars and text.</summary>
        static GameObject DestructibleBar()
        {
            return Engine.Prefab(() =>
            {
                var bar = Ui("DestructibleObjBar", null, typeof(DestructibleObjBar));
                var container = Ui("Container", bar.transform);
                var component = bar.GetComponent<DestructibleObjBar>();
                Set(component, "container", container);
                Set(component, "hpBarBack", Ui("Back", container.transform, typeof(Image)).GetComponent<Image>());
                Set(component, "hpBarFront", Ui("Front", container.transform, typeof(Image)).GetComponent<Image>());
                Set(component, "hpText", Label("HP", container.transform, ""));
                return bar;
            });
        }

        static ShakeEventData ShakeData()
        {
            var data = ScriptableObject.CreateInstance<ShakeEventData>();
            data.shakeEventsList = new System.Collections.Generic.List<ShakeEventData.Item>();
            foreach (var n in new[] { "AttackLight", "DeathInitial", "DeathDisappear", "BearChargeRun", "BearChargeImpact" })
                data.shakeEventsList.Add(new ShakeEventData.Item { eventName = n, strength = n == "AttackLight" ? 0.2f : 0.8f, duration = 0.5f });
            return data;
        }

        static FlashEffectData FlashData()
        {
            var data = ScriptableObject.CreateInstance<FlashEffectData>();
            data.flashEventsList = new System.Collections.Generic.List<FlashEffectData.Item>
            {
                new FlashEffectData.Item { eventName = "HitStandard", color = Color.white, duration = 0.2f },
                new FlashEffectData.Item { eventName = "HitHeavy", color = Color.red, duration = 0.4f },
            };
            return data;
        }

        /// <summary>The prefabs ParticleGenerator and ArenaNotification load: blank placeholders with their components.</summary>
        public static void RegisterArenaResources()
        {
            Engine.RegisterResource(PickupFactory.PREFAB_PATH, () => Engine.Prefab(() => new GameObject("BuffPickup", typeof(BuffPickupController))));
            foreach (GA.Db.ParticleType type in Enum.GetValues(typeof(GA.Db.ParticleType)))
            {
                var n = type.ToString();
                Engine.RegisterResource("ParticlePrefab/" + n, () => Engine.Prefab(() => new GameObject(n, typeof(ParticleSystem))));
            }
            Engine.RegisterResource("ArenaNotification/ArenaNotificationPopup", () => Engine.Prefab(() =>
            {
                var popup = Ui("ArenaNotificationPopup", null, typeof(ArenaNotificationPopup));
                popup.GetComponent<ArenaNotificationPopup>().MsgText = Label("Msg", popup.transform, "");
                return popup;
            }));
            Engine.RegisterResource("ArenaNotification/WorldSpaceNotification", () => Engine.Prefab(() =>
            {
                var note = Ui("WorldSpaceNotification", null, typeof(WorldSpaceNotification));
                var anim = Ui("Anim", note.transform, typeof(Animator));
                var ws = note.GetComponent<WorldSpaceNotification>();
                ws.animator = anim.GetComponent<Animator>();
                ws.messageLabel = Label("Msg", anim.transform, "");
                return note;
            }));
            Engine.RegisterResource("ArenaNotification/DamageNumberNotification", () => Engine.Prefab(() =>
            {
                var note = Ui("DamageNumberNotification", null, typeof(DamageNumberNotification));
                var digits = Ui("Canvas", note.transform, typeof(Canvas));
                var dn = note.GetComponent<DamageNumberNotification>();
                dn.canvasTransform = digits.transform;
                dn.messageLabel = Label("Msg", digits.transform, "");
                return note;
            }));
        }
        #endregion
    }
}
