// DoozyUI (working replacement): the root of a notification prefab; it goes away once its element is hidden, or when its life time is over.
using UnityEngine;

namespace DoozyUI
{
    public class UINotification : MonoBehaviour
    {
        public UIElement notificationContainer;
        public float lifetime = -1f;

        void Start()
        {
            if (notificationContainer == null) notificationContainer = GetComponentInChildren<UIElement>();
            if (notificationContainer != null) notificationContainer.onOutAnimationsFinish.AddListener(() => Destroy(gameObject));
            if (lifetime > 0f) Invoke("HideNotification", lifetime);
        }

        void HideNotification()
        {
            if (notificationContainer != null) notificationContainer.Hide(false);
            else Destroy(gameObject);
        }
    }
}
