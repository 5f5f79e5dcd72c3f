// The DoozyUI popups that the game shows by name (Resources prefabs) and the popup blocker each scene holds.
using System;
using System.Collections.Generic;
using DoozyUI;
using GA;
using GA.Social;
using GA.UI;
using GA.UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        public const string MusicPrefKey = "pref_setting_music";
        public const string SoundPrefKey = "pref_setting_sound";

        /// <summary>A Doozy notification prefab: a root that goes away once hidden, and its container (Canvas, UIElement, PopupObserver and the popup's own components), named as the popup.</summary>
        static void RegisterPopup(string name, Action<GameObject, PopupObserver> build, params Type[] components)
        {
            Engine.RegisterResource(name, () => Engine.Prefab(() =>
            {
                var root = Ui(name, null, typeof(UINotification));
                var body = Ui(name, root.transform, typeof(Canvas), typeof(UIElement), typeof(PopupObserver), typeof(Image));
                body.GetComponent<Canvas>().sortingOrder = 5;
                var element = body.GetComponent<UIElement>();
                element.elementName = name;
                element.disableWhenHidden = true;
                var observer = body.GetComponent<PopupObserver>();
                observer.element = element;
                foreach (var c in components) body.AddComponent(c);
                build(body, observer);
                return root;
            }));
        }

        static Button Wired(string name, Transform parent, UnityEngine.Object target, string method)
        {
            var button = Button(name, parent, null);
            Label("Text", button.transform, name);
            Engine.Wire(button.onClick, target, method);
            return button;
        }

        static Sprite Art(string name)
        {
            return new Sprite { name = name };
        }

        public static void RegisterPopups()
        {
            RegisterPopup("PopupTooltip", (body, observer) =>
            {
                var tooltip = body.GetComponent<PopupTooltip>();
                tooltip.popup = observer;
                tooltip.Title = Label("Title", body.transform, "");
                tooltip.Category = Label("Category", body.transform, "");
                tooltip.Body = Label("Body", body.transform, "");
                Wired("Close", body.transform, observer, "BackClose");
            }, typeof(PopupTooltip));

            RegisterPopup("PopupConfirmation", (body, observer) =>
            {
                var confirmation = body.GetComponent<ConfirmationPopup>();
                confirmation.popup = observer;
                confirmation.message = Label("Message", body.transform, "");
                confirmation.okayMsg = Label("Text", Wired("Okay", body.transform, confirmation, "callOkayAction").transform, "");
                confirmation.cancelMsg = Label("Text", Wired("Cancel", body.transform, observer, "BackClose").transform, "");
            }, typeof(ConfirmationPopup));

            RegisterPopup("PopupWait", (body, observer) => Label("Title", body.transform, "Please wait"), typeof(PopupNetWait));

            RegisterPopup("PopupRestartClient", (body, observer) =>
            {
                Label("Title", body.transform, "Connection lost");
                Wired("Restart", body.transform, body.GetComponent<PopupRestartClient>(), "RestartClient");
            }, typeof(PopupRestartClient));

            RegisterPopup("PopupDisconnectTryAgain", (body, observer) =>
            {
                Label("Title", body.transform, "Disconnected");
                var tryAgain = body.GetComponent<ConnectionPopUpTryAgain>();
                tryAgain.element = observer.element;
                tryAgain.tryAgainPopUpButton = Wired("TryAgain", body.transform, body.GetComponent<PopupTryAgainCallback>(), "TryAgain");
                Engine.Wire(tryAgain.tryAgainPopUpButton.onClick, tryAgain, "onClickedTryAgainPopUpButton");
            }, typeof(PopupTryAgainCallback), typeof(ConnectionPopUpTryAgain));

            RegisterPopup("PopupUpdateClient", (body, observer) =>
            {
                Label("Title", body.transform, "Update");
                Wired("Update", body.transform, body.GetComponent<UpdateClientButton>(), "UpdateButton");
            }, typeof(UpdateClientButton));

            RegisterPopup("PopupQuitConfirmation_Android", (body, observer) =>
            {
                var quit = body.GetComponent<QuitConfirm>();
                quit.element = observer.element;
                Label("Title", body.transform, "Quit?");
                quit.resumeButton = Wired("Resume", body.transform, quit, "onClickedResumeButton");
                quit.quitButton = Wired("Quit", body.transform, quit, "onClickedQuitButton");
            }, typeof(QuitConfirm));

            RegisterPopup("PopupEnableNotifications", (body, observer) =>
            {
                var enable = body.GetComponent<EnableNotificationsPopUp>();
                enable.element = observer.element;
                Label("Title", body.transform, "Notifications");
                enable.enableNotificationsButton = Wired("Enable", body.transform, enable, "onClickedEnableNotificationsButton");
                enable.closeNotificationPopUp = Wired("Close", body.transform, enable, "onClickedCloseNotificationPopUpButton");
            }, typeof(EnableNotificationsPopUp));

            RegisterPopup("PopupGeneralSettings", (body, observer) =>
            {
                Label("Title", body.transform, "Settings");
                SoundToggle<ToggleMusic>("Music", body.transform, MusicPrefKey);
                SoundToggle<ToggleSound>("Sound", body.transform, SoundPrefKey);

                var notification = Ui("Notifications", body.transform, typeof(Image), typeof(Button), typeof(ToggleNotification)).GetComponent<ToggleNotification>();
                notification.playerPrefKey = LocalNotificationManager.PREF_NOTIFICATION_ENABLE;
                notification.swapList = new[] { Art("notification_off"), Art("notification_on") };
                notification.states = new List<ToggleNotification.ToggleButtonState>
                {
                    new ToggleNotification.ToggleButtonState { value = 0, spriteIndex = 0 },
                    new ToggleNotification.ToggleButtonState { value = 1, spriteIndex = 1 },
                };
                Engine.Wire(notification.GetComponent<Button>().onClick, notification, "Toggle");

                var joystick = Button("ToggleJoystick", body.transform, null);
                var toggleJoystick = joystick.gameObject.AddComponent<ToggleJoystick>();
                toggleJoystick.onLabel = Label("Text", joystick.transform, "");
                Engine.Wire(joystick.onClick, toggleJoystick, "OnClick");
                var hand = Button("ToggleHand", body.transform, null);
                var toggleHand = hand.gameObject.AddComponent<ToggleHand>();
                toggleHand.onLabel = Label("Text", hand.transform, "");
                toggleHand.playerPrefKey = "hand";
                toggleHand.defaultValue = "right";
                toggleHand.swapList = new Sprite[0];
                toggleHand.states.Add(new IToggleButton.ToggleButtonState { value = "right" });
                toggleHand.states.Add(new IToggleButton.ToggleButtonState { value = "left", spriteIndex = 1 });
                Engine.Wire(hand.onClick, toggleHand, "Toggle");

                var link = Button("Facebook", body.transform, null).gameObject.AddComponent<HyperlinkButton>();
                Label("Text", link.transform, "Facebook");
                link.hyperLink = "facebook";
                link.andPrefix = "url_";
                link.andSuffix = "_and";
                link.useApiKeyLib = true;
                Engine.Wire(link.GetComponent<Button>().onClick, link, "GoToLink");

                var email = Button("Support", body.transform, null).gameObject.AddComponent<EmailButton>();
                Label("Text", email.transform, "Support");
                email.hyperLink = "support_email";
                email.subject = "support_subject";
                email.body = "support_body";
                email.useApiKey = true;
                Engine.Wire(email.GetComponent<Button>().onClick, email, "GotoLink");

                Wired("Close", body.transform, observer, "BackClose");
            });
        }

        static void SoundToggle<T>(string name, Transform parent, string prefKey) where T : IToggleButton
        {
            var toggle = Ui(name, parent, typeof(Image), typeof(Button), typeof(T)).GetComponent<T>();
            toggle.playerPrefKey = prefKey;
            toggle.defaultValue = "on";
            toggle.swapList = new[] { Art(name.ToLowerInvariant() + "_on"), Art(name.ToLowerInvariant() + "_off") };
            toggle.states = new List<IToggleButton.ToggleButtonState>
            {
                new IToggleButton.ToggleButtonState { value = "on", spriteIndex = 0 },
                new IToggleButton.ToggleButtonState { value = "off", spriteIndex = 1 },
            };
            var icon = Ui("Icon", toggle.transform, typeof(Image), typeof(SpriteSwap)).GetComponent<SpriteSwap>();
            icon.swapList = new[] { Art("icon_" + name.ToLowerInvariant() + "_on"), Art("icon_" + name.ToLowerInvariant() + "_off") };
            var label = Label("Label", toggle.transform, "");
            if (toggle is ToggleMusic music)
            {
                music.onLabel = label;
                music.musicIcon = icon;
            }
            else if (toggle is ToggleSound sound)
            {
                sound.onLabel = label;
                sound.soundIcon = icon;
            }
            Engine.Wire(toggle.GetComponent<Button>().onClick, toggle, "Toggle");
        }

        /// <summary>The Doozy back-button blocker: keeps the stack of open popups and answers the back key.</summary>
        public static UIDoozyBlockerController Blocker()
        {
            var blocker = new GameObject("UIDoozyBlocker", typeof(RectTransform), typeof(Canvas), typeof(UIElement), typeof(UIDoozyBlockerController));
            blocker.GetComponent<UIElement>().elementName = "BackButtonBlocker";
            return blocker.GetComponent<UIDoozyBlockerController>();
        }

        /// <summary>The disconnect element (Doozy "Popup/DisconnectClose", hidden): its Close button hides it and goes back to MainMenu.</summary>
        public static GameObject DisconnectClose(Transform canvas)
        {
            var disconnect = Ui("DisconnectClose", canvas, typeof(UIElement), typeof(ConnectionPopupClose));
            var element = disconnect.GetComponent<UIElement>();
            element.elementName = "Popup/DisconnectClose";
            element.startHidden = true;
            Label("Title", disconnect.transform, "Disconnected");
            var close = disconnect.GetComponent<ConnectionPopupClose>();
            close.closePopUpButton = Wired("Close", disconnect.transform, close, "onClickedClosePopUpButton");
            Engine.Wire(close.closePopUpButton.onClick, close, "OnClose");
            return disconnect;
        }

        /// <summary>The main menu's settings button, the disconnect element, the sound manager.</summary>
        public static void MainMenuUi(Transform canvas)
        {
            var settings = Button("Settings", canvas, null).gameObject.AddComponent<ShowNotificationButton>();
            Label("Text", settings.transform, "Settings");
            settings.doozyPrefabName = "PopupGeneralSettings";
            Engine.Wire(settings.GetComponent<Button>().onClick, settings, "OpenNotification");

            DisconnectClose(canvas);

            var sound = new GameObject("SoundManager", typeof(SoundManager)).GetComponent<SoundManager>();
            sound.BG_Music = new AudioClip { name = "MusicMainMenu" };
        }
    }
}
