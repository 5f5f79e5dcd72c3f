using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using GA;
using GA.UI;
using GameSparksStandIn;
using Player;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class UiTests : GameTest
    {
        static void ToMainMenu()
        {
            BackendData.Hand();
            Engine.LoadScene("SplashLogin");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainMenu", 20f));
            Engine.Run(0.5f);
        }

        static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        static List<PopupObserver> Open { get { return MonoSingleton<UIDoozyBlockerController>.Get.openedList; } }

        [Fact]
        public void ModalPopupsStackAndTheBackKeyClosesTheTopOneThenAsksToQuit()
        {
            ToMainMenu();
            DoozyHelper.Get.ShowModalWindow("PopupTooltip", new PopupTooltip.TooltipBundle("bear", "active"));
            Engine.Run(0.2f);
            Assert.Equal("Ground Slam", Text("PopupTooltip(Clone)/PopupTooltip/Title"));
            Assert.Equal("Slams the ground and stuns nearby mounts.", Text("PopupTooltip(Clone)/PopupTooltip/Body"));
            Assert.Equal("Active Ability", Text("PopupTooltip(Clone)/PopupTooltip/Category"));

            var okays = 0;
            DoozyHelper.Get.ShowModalWindow("PopupConfirmation", new ConfirmationPopup.ConfirmationBundle(() => okays++, "Sure?", "Yes", "No"));
            Engine.Run(0.2f);
            Assert.Equal(new[] { "PopupTooltip", "PopupConfirmation" }, Open.Select(p => p.name));
            Assert.True(Open[1].GetComponent<Canvas>().sortingOrder > Open[0].GetComponent<Canvas>().sortingOrder);
            Assert.Equal("Sure?", Text("PopupConfirmation(Clone)/PopupConfirmation/Message"));

            Engine.PressKey(KeyCode.Escape);
            Engine.Run(0.2f);
            Assert.Null(GameObject.Find("PopupConfirmation(Clone)"));
            Assert.Equal(0, okays);
            Engine.PressKey(KeyCode.Escape);
            Engine.Run(0.2f);
            Assert.Empty(Open);
            Engine.PressKey(KeyCode.Escape);
            Engine.Run(0.2f);
            Assert.Equal("PopupQuitConfirmation_Android", Assert.Single(Open).name);

            Engine.Tap("PopupQuitConfirmation_Android(Clone)/PopupQuitConfirmation_Android/Quit");
            Assert.Contains("currentActivity.moveTaskToBack", Device.JavaCalls);
        }

        [Fact]
        public void NetWaitShowsAndHidesThePopupWaitAndCloseAllKeepsTheExceptions()
        {
            ToMainMenu();
            Notification.Post("NET_WAIT", true);
            Engine.Run(0.2f);
            Assert.NotNull(GameObject.Find("PopupWait(Clone)"));
            Notification.Post("NET_WAIT", false);
            Engine.Run(0.2f);
            Assert.Null(GameObject.Find("PopupWait(Clone)"));

            DoozyHelper.Get.ShowModalWindow("PopupTooltip", new PopupTooltip.TooltipBundle("bear", "active"));
            DoozyHelper.Get.ShowModalWindow("PopupGeneralSettings");
            Engine.Run(0.2f);
            Notification.Post("POPUP_CLOSEALL", new List<string> { "PopupGeneralSettings" });
            Assert.Equal("PopupGeneralSettings", Assert.Single(Open).name);
        }

        [Fact]
        public void PopupWaitPastItsLifeTimeCountsErrorsAndPastTheLimitAsksForARestart()
        {
            ToMainMenu();
            GSGANet.DataRetreivalErrors = 0;
            var settings = MonoSingleton<GSGANet>.Get.globalSettings;
            Notification.Post("NET_WAIT", true);
            Engine.Run(settings.netWaitLifeTime + 0.2f);
            Assert.Equal(1, GSGANet.DataRetreivalErrors);
            Assert.Null(GameObject.Find("PopupWait(Clone)"));

            GSGANet.DataRetreivalErrors = settings.maxDataErrorCount - 1;
            Notification.Post("NET_WAIT", true);
            Engine.Run(settings.netWaitLifeTime + 0.2f);
            Assert.NotNull(GameObject.Find("PopupRestartClient(Clone)"));
            Engine.Tap("PopupRestartClient(Clone)/PopupRestartClient/Restart");
            Engine.Step();
            Assert.Equal("SplashLogin", Engine.ActiveScene);
        }

        [Fact]
        public void TryAgainRunsTheGameManagersCallbackAndTheConfirmationItsAction()
        {
            ToMainMenu();
            var tries = 0;
            MonoSingleton<GameManager>.Get.tryAgainCallback = () => tries++;
            DoozyHelper.Get.ShowModalWindow("PopupDisconnectTryAgain");
            Engine.Run(0.2f);
            Engine.Tap("PopupDisconnectTryAgain(Clone)/PopupDisconnectTryAgain/TryAgain");
            Engine.Run(0.2f);
            Assert.Equal(1, tries);
            Assert.Null(GameObject.Find("PopupDisconnectTryAgain(Clone)"));

            var okays = 0;
            DoozyHelper.Get.ShowModalWindow("PopupConfirmation", new ConfirmationPopup.ConfirmationBundle(() => okays++, "Sure?"));
            Engine.Run(0.2f);
            Assert.Equal("Okay", Text("PopupConfirmation(Clone)/PopupConfirmation/Okay/Text"));
            Engine.Tap("PopupConfirmation(Clone)/PopupConfirmation/Okay");
            Engine.Run(0.2f);
            Assert.Equal(1, okays);
            Assert.Empty(Open);
        }

        [Fact]
        public void SettingsToggleMusicSoundAndPushNotifications()
        {
            ToMainMenu();
            var posted = new List<object>();
            Notification.AddListener("WINDOW_OPEN", info => posted.Add(info.Get<string>(0)));
            Engine.Tap("Canvas/Settings");
            Engine.Run(0.2f);
            Assert.Equal(new object[] { "Settings Screen" }, posted);
            Assert.Equal("Music On ", Text("PopupGeneralSettings(Clone)/PopupGeneralSettings/Music/Label"));

            Engine.Tap("PopupGeneralSettings(Clone)/PopupGeneralSettings/Music");
            Assert.Equal("off", PlayerPrefs.GetString(Player.Scenes.MusicPrefKey));
            Assert.True(PersistentAudioSettings.MusicMuted);
            Assert.False(DoozyUI.UIManager.isMusicOn);
            Assert.Equal("Music Off ", Text("PopupGeneralSettings(Clone)/PopupGeneralSettings/Music/Label"));
            Assert.Equal("icon_music_off", GameObject.Find("PopupGeneralSettings(Clone)/PopupGeneralSettings/Music/Icon").GetComponent<Image>().sprite.name);

            Engine.Tap("PopupGeneralSettings(Clone)/PopupGeneralSettings/Sound");
            Assert.Equal("off", PlayerPrefs.GetString(Player.Scenes.SoundPrefKey));
            Assert.True(PersistentAudioSettings.MixerMuted);
            Assert.False(DoozyUI.UIManager.isSoundOn);

            Engine.Tap("PopupGeneralSettings(Clone)/PopupGeneralSettings/Notifications");
            Assert.True(GA.Social.LocalNotificationManager.IsEnabled);
            Assert.True(OneSignal.Subscribed);
            Engine.Tap("PopupGeneralSettings(Clone)/PopupGeneralSettings/Notifications");
            Engine.Run(0.2f);
            Assert.False(GA.Social.LocalNotificationManager.IsEnabled);
            Assert.Contains(Backend.Requests, r => r.GetString("eventKey") == "unregister_pushnotification" && r.GetString("reg_id") == SystemInfo.deviceUniqueIdentifier);
        }

        [Fact]
        public void LinksOpenTheUrlsFromTheApiKeys()
        {
            ToMainMenu();
            DoozyHelper.Get.ShowModalWindow("PopupGeneralSettings");
            DoozyHelper.Get.ShowModalWindow("PopupUpdateClient");
            Engine.Run(0.2f);
            Engine.Tap("PopupGeneralSettings(Clone)/PopupGeneralSettings/Facebook");
            Engine.Tap("PopupGeneralSettings(Clone)/PopupGeneralSettings/Support");
            Engine.Tap("PopupUpdateClient(Clone)/PopupUpdateClient/Update");
            Engine.Run(0.3f);
            Assert.Equal("market://details?id=com.ga.game", Device.OpenedUrls[0]);
            Assert.Equal("https://www.facebook.com/grimoirearena", Device.OpenedUrls[1]);
            Assert.Equal("mailto:support@ga.example?subject=Support%20request%20" + GA.PlayerCloud.GetPlayerID() + "&body=Describe%20your%20problem%20here", Device.OpenedUrls[2]);
        }

        [Fact]
        public void SoundManagerPlaysMusicAndTheListenerFollowsItsTarget()
        {
            ToMainMenu();
            SoundManager.Instance.PlayBGM();
            var source = SoundManager.Instance.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            Assert.Equal("MusicMainMenu", source.clip.name);
            SoundManager.Instance.StopBGM();
            Assert.False(source.isPlaying);

            var listener = new GameObject("Listener", typeof(ArenaAudioListener)).GetComponent<ArenaAudioListener>();
            var target = new GameObject("Mount").transform;
            listener.SetTarget(target);
            target.localPosition = new Vector3(3f, 0f, 4f);
            Engine.Step();
            Assert.Equal(target.localPosition, listener.transform.localPosition);
            listener.Off();
            Assert.False(listener.GetComponent<AudioListener>().enabled);
        }

        [Fact]
        public void ConnectionPopupsReconnectReturnToMainMenuAndEnableNotifications()
        {
            ToMainMenu();
            Backend.Offline = true;
            Assert.True(Engine.RunUntil(() => GameObject.Find("PopupDisconnectTryAgain(Clone)") != null, 10f));
            Engine.Run(0.2f);
            Assert.False(GameSparks.Core.GS.Available);
            Backend.Offline = false;
            Engine.Tap("PopupDisconnectTryAgain(Clone)/PopupDisconnectTryAgain/TryAgain");
            Engine.Step();
            Assert.True(GameSparks.Core.GS.Available);
            Engine.Run(0.2f);
            Assert.Null(GameObject.Find("PopupDisconnectTryAgain(Clone)"));

            DoozyHelper.Get.ShowModalWindow("PopupEnableNotifications");
            Engine.Run(0.2f);
            Engine.Tap("PopupEnableNotifications(Clone)/PopupEnableNotifications/Enable");
            Assert.True(GA.Social.LocalNotificationManager.IsEnabled);
            Assert.True(OneSignal.Subscribed);
            DoozyHelper.Get.ShowModalWindow("PopupEnableNotifications");
            Engine.Run(0.2f);
            Engine.Tap("PopupEnableNotifications(Clone)/PopupEnableNotifications/Close");
            Engine.Run(0.2f);
            Assert.False(GA.Social.LocalNotificationManager.IsEnabled);
            Assert.Null(GameObject.Find("PopupEnableNotifications(Clone)"));

            var canvas = GameObject.Find("Canvas");
            DoozyUI.UIManager.ShowUiElement("Popup/DisconnectClose");
            Engine.Tap("Canvas/DisconnectClose/Close");
            Engine.Step();
            Assert.Equal("MainMenu", Engine.ActiveScene);
            Assert.True(canvas == null);
            Assert.False(GameObject.Find("Canvas/DisconnectClose").GetComponent<DoozyUI.UIElement>().isVisible);
        }

        [Fact]
        public void IconImageShowsTheIconOfItsIdItsAlternateOrTheSpriteAtItsPath()
        {
            ToMainMenu();
            var division = GameObject.Find("Canvas/Hud/Division").GetComponent<IconImage>();
            Assert.Equal(division.resourceId, division.GetComponent<Image>().sprite.name);
            division.Init("arena_1", true);
            Assert.Equal("arena_1_platform", division.GetComponent<Image>().sprite.name);
            Engine.RegisterResource("Icons/league_gold", () => new Sprite { name = "league_gold" });
            division.Init("league_gold", "Icons/");
            Assert.Equal("league_gold", division.GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void SmallViewsSwapSpritesFadeColoursAndDisableTheirGrid()
        {
            var swap = new GameObject("Swap", typeof(Image), typeof(SpriteSwap)).GetComponent<SpriteSwap>();
            swap.swapList = new[] { new Sprite { name = "a" }, new Sprite { name = "b" } };
            swap.Next();
            Assert.Equal("b", swap.GetComponent<Image>().sprite.name);
            swap.Next();
            Assert.Equal("a", swap.GetComponent<Image>().sprite.name);

            var image = new GameObject("Flash", typeof(Image)).GetComponent<Image>();
            var effect = image.gameObject.AddComponent<VisualEffects.ColorEffect>();
            Player.Scenes.Set(effect, "effectColor", Color.red);
            Player.Scenes.Set(effect, "effectTime", 1f);
            effect.Activate();
            Engine.Run(1.1f);
            Assert.Equal(Color.red, image.color);

            var grid = new GameObject("Grid", typeof(GridLayoutGroup), typeof(GridLayoutDisableOnStart));
            Assert.False(grid.GetComponent<GridLayoutGroup>().enabled);
        }
    }
}
