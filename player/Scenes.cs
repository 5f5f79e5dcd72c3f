// The game's scenes and Resources prefabs, built with the game's own components in place of the engine's scene files.
using System;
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
            RegisterCoreResources();
            Engine.RegisterResource(BuildData.RESOURCE_PATH, () =>
            {
                var build = ScriptableObject.CreateInstance<BuildData>();
                build.buildDate = "2026-12-10";
                return build;
            });
            RegisterPopups();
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
            new GameObject("Modules", typeof(CurrencyWalletModule), typeof(PrestigeWalletModule), typeof(MountModule), typeof(ConsumableModule));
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

        /// <summary>The achievements module and a button that opens the platform's achievements list.</summary>
        public static void Social(Transform canvas)
        {
            new GameObject("Achievements", typeof(GA.Modules.Achievement.AchievmentModule));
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
            MainMenuUi(canvas.transform);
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
            AnalyticsHub();
            DebugTools();
        }
    }
}
