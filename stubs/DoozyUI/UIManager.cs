// DoozyUI (working replacement): notifications are the popup prefabs registered in Resources under their name, instantiated and shown.
using UnityEngine;

namespace DoozyUI
{
    public static partial class UIManager
    {
        public static GameObject ShowNotification(string notificationName)
        {
            var prefab = Resources.Load<GameObject>(notificationName);
            if (prefab == null)
            {
                Debug.LogWarning("[DoozyUI] no notification named " + notificationName);
                return null;
            }
            Debug.Log("[DoozyUI] ShowNotification " + notificationName);
            var notification = Object.Instantiate(prefab);
            notification.name = notificationName;
            return notification;
        }
    }
}
