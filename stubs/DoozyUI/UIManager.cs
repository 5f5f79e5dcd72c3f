// DoozyUI (working replacement): notifications are the popup prefabs registered in Resources under their name, instantiated and shown; UIElements shown and hidden by name; sound and music flags.
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace DoozyUI
{
    public static partial class UIManager
    {
        static readonly List<UIElement> elements = new List<UIElement>();

        static UIManager()
        {
            Engine.Resetting += () =>
            {
                elements.Clear();
                isMusicOn = true;
                isSoundOn = true;
            };
        }

        public static bool isMusicOn = true;
        public static bool isSoundOn = true;

        public static void ToggleMusic() { isMusicOn = !isMusicOn; }

        public static void ToggleSound() { isSoundOn = !isSoundOn; }

        internal static void Register(UIElement element) { if (!elements.Contains(element)) elements.Add(element); }

        internal static void Unregister(UIElement element) { elements.Remove(element); }

        public static void ShowUiElement(string elementName)
        {
            foreach (var element in elements.ToArray()) if (element != null && element.elementName == elementName) element.Show(false);
        }

        public static void HideUiElement(string elementName)
        {
            foreach (var element in elements.ToArray()) if (element != null && element.elementName == elementName) element.Hide(false);
        }

        public static void SendGameEvent(string gameEvent)
        {
            Debug.Log("[DoozyUI] SendGameEvent " + gameEvent);
            foreach (var trigger in Object.FindObjectsOfType<UITrigger>()) if (trigger.gameEvent == gameEvent) trigger.TriggerTheTrigger();
        }

        public static GameObject ShowNotification(string notificationName)
        {
            return ShowNotification(notificationName, -1f, false);
        }

        /// <summary>Instantiates the notification prefab; a positive life time hides it when over. Queueing is not kept: each is shown at once.</summary>
        public static GameObject ShowNotification(string notificationName, float lifetime, bool addToNotificationQueue = false)
        {
            var prefab = Resources.Load<GameObject>(notificationName);
            if (prefab == null)
            {
                Debug.LogWarning("[DoozyUI] no notification named " + notificationName);
                return null;
            }
            Debug.Log("[DoozyUI] ShowNotification " + notificationName);
            var notification = Object.Instantiate(prefab);
            var component = notification.GetComponent<UINotification>();
            if (component != null) component.lifetime = lifetime;
            return notification;
        }
    }
}
