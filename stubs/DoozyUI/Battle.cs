// DoozyUI (working replacement): the members the arena calls: UIElement registered by name, shown and hidden by UIManager with its in/out animation events raised at once; UIAnimator sounds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        internal static readonly List<UIElement> all = new List<UIElement>();

        public string elementName = "";
        public UnityEvent onInAnimationsFinish = new UnityEvent();
        public UnityEvent onOutAnimationsFinish = new UnityEvent();
        public bool isVisible { get; private set; }

        void Awake() { all.Add(this); isVisible = gameObject.activeSelf; }
        void OnDestroy() { all.Remove(this); }

        public void Show(bool instantAction) { gameObject.SetActive(true); isVisible = true; onInAnimationsFinish.Invoke(); }
        public void Hide(bool instantAction) { isVisible = false; onOutAnimationsFinish.Invoke(); gameObject.SetActive(false); }
    }

    public static partial class UIManager
    {
        public static bool isSoundOn = true;

        public static void ShowUiElement(string elementName)
        {
            foreach (var e in UIElement.all.ToArray()) if (e != null && e.elementName == elementName) e.Show(false);
        }

        public static void HideUiElement(string elementName)
        {
            foreach (var e in UIElement.all.ToArray()) if (e != null && e.elementName == elementName) e.Hide(false);
        }
    }

    public static partial class UIAnimator
    {
        public static void PlaySound(string soundName) { PlaySound(soundName, UIManager.isSoundOn); }
        public static void PlaySound(string soundName, bool soundIsOn) { if (soundIsOn && !string.IsNullOrEmpty(soundName)) Debug.Log("[DoozyUI] sound " + soundName); }
    }
}
