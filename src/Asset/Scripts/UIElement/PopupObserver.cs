using DoozyUI;
using System;
using UnityEngine;

namespace GA.UI
{
    [RequireComponent(typeof(Canvas))]
    public class PopupObserver : MonoBehaviour
    {
        public Action<object> onOpenEvent;
        public Action completeCallback;
        public UIElement element;
        public bool allowMultiple = false;
        public bool blockBackButton = false;

        private object openData;
        private bool registered = false;
        private bool opened = false;

        public void SetOpenData(object data)
        {
            openData = data;
        }

        void Awake()
        {
            if (element == null)
            {
                element = GetComponent<UIElement>();
            }
        }

        void Start()
        {
            registered = MonoSingleton<UIDoozyBlockerController>.Get.Open(this);
        }

        void Update()
        {
            if (registered && !opened)
            {
                opened = true;
                if (onOpenEvent != null)
                {
                    onOpenEvent(openData);
                }
            }
        }

        void OnDisable()
        {
            if (!registered)
            {
                return;
            }
            registered = false;

            if (blockBackButton)
            {
                EnableBackButton(true);
            }

            if (completeCallback != null)
            {
                completeCallback();
            }

            UIDoozyBlockerController blocker = MonoSingleton<UIDoozyBlockerController>.Get;
            if (blocker != null && blocker.openedList.Contains(this))
            {
                blocker.Close(this);
            }
        }

        public void BackClose()
        {
            element.Hide(false);
        }

        public void DoDestroy()
        {
            Destroy(transform.parent.gameObject);
        }

        public void EnableBackButton(bool enable)
        {
            MonoSingleton<UIDoozyBlockerController>.Get.enableBackButton = enable;
        }
    }
}
