// The game's scenes and Resources prefabs, built with the game's own components in place of the engine's scene files.
using System;
using Prirofen.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static class Scenes
    {
        public const string First = "SplashLogin";

        public static void Register()
        {
            Engine.RegisterScene("SplashLogin", SplashLogin);
            RegisterCoreResources();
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

        /// <summary>The Prirofen.Core UI root: a canvas with a UiManager, a PopupManager and the buttons that open their screens.</summary>
        public static GameObject CoreUiRoot()
        {
            var canvas = Ui("Canvas", null, typeof(Canvas));
            var ui = Ui("UiRoot", canvas.transform, typeof(UiManager)).GetComponent<UiManager>();
            var popups = Ui("PopupRoot", canvas.transform, typeof(PopupManager)).GetComponent<PopupManager>();
            Button("OpenHome", canvas.transform, () => ui.OpenUI("Home"));
            Button("OpenShop", canvas.transform, () => ui.OpenUI("Shop"));
            Button("OpenPopup", canvas.transform, () => popups.OpenPopup("Popup"));
            return canvas;
        }

        public static void SplashLogin()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            CoreUiRoot();
        }
    }
}
