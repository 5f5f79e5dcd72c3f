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
            return manager;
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
            Menu(canvas.transform);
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
        }
    }
}
