/*
 * Reports which UI screen is showing by watching the in and out animations of the attached DoozyUI
 * UIElement. Depending on its three flags, a tracker sets the static currentScreen and posts a
 * WINDOW_OPEN notification with its screenID when the scene starts, when the element starts
 * showing, or when it starts hiding.
 */
using DoozyUI;
using GA;
using GA.Analytic;
using UnityEngine;

namespace GA.Analytic
{
    [RequireComponent(typeof(UIElement))]
    public class ScreenTracker : MonoBehaviour
    {
        /// <summary>
        /// Static, so all trackers share one value and the last one to fire sets it. A hide with
        /// onElementHide also sets it to this tracker's own id.
        /// </summary>
        public static string currentScreen;
        public string screenID;
        public bool onSceneStart;
        public bool onElementShow;
        public bool onElementHide;
        UIElement element;

        private void Start()
        {
            element = GetComponent<UIElement>();
            element.onInAnimationsStart.AddListener(OnOpen);
            element.onOutAnimationsStart.AddListener(OnClose);

            if (onSceneStart)
            {
                UpdateScreen();
            }
        }

        private void OnDestroy()
        {
            // element stays null if Start never ran, for example when the object was destroyed
            // before ever becoming active, hence the null checks.
            if (element != null && element.onInAnimationsStart != null)
            {
                element.onInAnimationsStart.RemoveListener(OnOpen);
            }


            if (element != null && element.onOutAnimationsStart != null)
            {
                element.onOutAnimationsStart.RemoveListener(OnClose);
            }
        }

        void OnOpen()
        {
            if (onElementShow)
                UpdateScreen();
        }

        void OnClose()
        {
            if (onElementHide)
                UpdateScreen();
        }

        void UpdateScreen()
        {
            currentScreen = screenID;
            Notification.Post("WINDOW_OPEN", screenID);
        }


    }
}
