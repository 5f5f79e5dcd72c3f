/*
 * Keeps a stack of open popups and a blocker layer drawn just beneath the topmost one. Open pushes
 * a popup, raises its canvas sorting order 10 above the previous top when others are open, and
 * places the blocker one order below it. Close removes the popup and moves the blocker under the
 * new top, or to -1 when none are left. openCount drives Check, which shows or hides the blocker
 * UIElement and fires EventShow or EventHide. Escape goes to BackButton, and the NET_WAIT and
 * POPUP_CLOSEALL notifications show or hide the wait popup and close popups.
 */
using DoozyUI;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GA.UI
{
    [RequireComponent(typeof(UIElement))]
    public class UIDoozyBlockerController : MonoSingleton<UIDoozyBlockerController>
    {
        /// <summary>
        /// Incremented by Open and decremented by Close. Check clamps negative values to 0 and uses
        /// this counter, not openedList.Count, to decide the blocker's visibility.
        /// </summary>
        public int openCount = 0;
        private UIElement element;
        private Canvas myCanvas;
        public Action EventShow;
        public Action EventHide;
        [SerializeField]
        public List<PopupObserver> openedList = new List<PopupObserver>();
        private UINotification popupWait;
        public bool enableBackButton = true;
        /// <summary>
        /// Sorting order of the most recently opened popup; a popup stacked on top of others gets
        /// this value plus 10.
        /// </summary>
        private int currentPopupOrder = 5;
        protected override void Start()
        {
            base.Start();
            myCanvas = GetComponent<Canvas>();
            element = GetComponent<UIElement>();
            // Brings the blocker's visibility in line with openCount as soon as the element is
            // cached.
            Check();

            AddListener("NET_WAIT",                 NetWaitListener);
            AddListener("POPUP_CLOSEALL", CloseAllNotification);
            
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BackButton();
            }
        }

        void OnDisable()
        {
            element = GetComponent<UIElement>();
            Check();
        }

        void OnEnable()
        {
            element = GetComponent<UIElement>();
        }

        public void BackButton()
        {
            // With enableBackButton false, Escape is ignored entirely, including the quit
            // confirmation.
            if (!enableBackButton) return;
            if (openedList.Count > 0)
            {
                // The wait popup is matched by either its instantiated or its plain name and
                // hidden directly, instead of going through BackClose.
                if (openedList[openedList.Count - 1].gameObject.name == "PopupWait(Clone)" || openedList[openedList.Count - 1].gameObject.name == "PopupWait")
                    openedList[openedList.Count - 1].element.Hide(false);
                else
                    openedList[openedList.Count - 1].BackClose();
            }
            else
            {
                // With nothing open, Escape opens the quit confirmation in every scene except
                // SplashLogin, where it does nothing.
                if (SceneManager.GetActiveScene().name != "SplashLogin")
                {
                    UIManager.ShowNotification("PopupQuitConfirmation_Android", -1, false);
                }
            }

        }

        public bool Open(PopupObserver popup)
        {
            // Duplicates are found by the parent object's name, not by the observer instance.
            string newPopupName = popup.transform.parent.name;
            Debug.Log("UIDoozyBlockerController: Open " + newPopupName);

            // 중복 popup 체크
            int findIndex = openedList.FindIndex((PopupObserver pitem) =>
            {
                return pitem.transform.parent.name == newPopupName;
            });

            if (findIndex >= 0)
            {
                Debug.LogFormat("UIDoozyBlockerController: Popup[{0}] already open ", newPopupName);

                // A duplicate is destroyed unless allowMultiple is set. Either way Open returns
                // false and nothing is pushed.
                if (popup.allowMultiple == false)
                {
                    popup.DoDestroy();
                }
                return false;
            }

            openedList.Add(popup);

            // The first popup keeps its own sorting order. If its canvas is at 20, the blocker
            // goes to 19; a second popup is forced to 30 and the blocker moves to 29.
            if (openedList.Count > 1)
            {
                popup.GetComponent<Canvas>().sortingOrder = currentPopupOrder + 10;
            }

            currentPopupOrder = popup.GetComponent<Canvas>().sortingOrder;
            myCanvas.sortingOrder = popup.GetComponent<Canvas>().sortingOrder - 1;
            openCount++;
            Check();

            // Popups flagged blockBackButton are asked to turn off back-button handling through
            // their own EnableBackButton.
            if(popup.blockBackButton)
            {
                popup.EnableBackButton(false);
            }

            return true;
        }

        public void Close(PopupObserver popup)
        {
            // openCount is decremented unconditionally, and Check clamps it at zero.
            openCount--;
            Check();
            openedList.Remove(popup);

            if (openedList.Count > 0)
            {
                // The blocker moves to one order below the new top. currentPopupOrder is not
                // lowered, so the next Open still stacks 10 above the highest order reached.
                myCanvas.sortingOrder = openedList[openedList.Count - 1].GetComponent<Canvas>().sortingOrder - 1;
            }
            else
            {
                // -1 places the blocker behind canvases at the default order 0 when no popup is
                // open.
                myCanvas.sortingOrder = -1;
            }
        }

        public void Check()
        {
            // BackButtonBlocker Popup Active 결정
            if (openCount <= 0)
            {
                openCount = 0;
                // Each branch checks the current visibility first, so EventShow and EventHide fire
                // only on a real change.
                if (element != null && element.isVisible)
                {
                    if (EventHide != null) EventHide();
                    element.Hide(false);
                }
            }
            else
            {
                if (element != null && !element.isVisible)
                {
                    if (EventShow != null) EventShow();
                    element.Show(false);
                }
            }
        }

        void NetWaitListener(EventInfo info)
        {
            // A NET_WAIT with no arguments shows the wait popup; otherwise its first bool chooses
            // between show and hide.
            bool value = true;

            if (info.Count > 0)
            {
                value = info.Get<bool>(0);
            }
           
            PopupWaitShow(value);
        }

        public void PopupWaitShow(bool on)
        {
            if (on)
            {
                UIManager.ShowNotification("PopupWait", -1, false);

            }
            else
            {
                // The spawned wait popup is found by its clone name, and the UIElement on its
                // PopupObserver's object is hidden.
                GameObject obj = GameObject.Find("PopupWait(Clone)");

                if (obj)
                {
                    obj.GetComponentInChildren<PopupObserver>().GetComponent<UIElement>().Hide(false);
                }

                foreach (PopupObserver popup in openedList)
                {
                    // After removing a destroyed entry the method returns at once, because a
                    // foreach cannot continue over a modified list. Later entries are not examined
                    // in that call.
                    if (popup == null)
                    {
                        openedList.Remove(popup);
                        Debug.Log("check... " + JsonUtility.ToJson(popup) + " is null");
                        return;
                    }

                    Debug.Log("Popup double check... " + JsonUtility.ToJson(popup));

                    if (popup.gameObject.name == "PopupWait(Clone)" || popup.gameObject.name == "PopupWait")
                    {
                        popup.element.Hide(false);
                    }
                }

            }



        }


        void CloseAllNotification(EventInfo info)
        {
            // An optional first argument lists the names of popups to keep open.
            List<string> exceptionList = null;

            if (info.Count > 0)
            {
                exceptionList = info.Get<List<string>>(0);
            }

            // Iterates from the top down, so the removal inside Close never shifts an index that
            // has not been visited yet.
            for (int index = openedList.Count - 1; index >= 0; index--)
            {
                // Matches on the PopupObserver object's own name, whereas Open compares parent
                // names.
                if (exceptionList == null || !exceptionList.Contains(openedList[index].name))
                {
                    Close(openedList[index]);
                }
            }
        }

        /// <summary>
        /// Closes every tracked popup from the top down, with no exceptions. Close only updates the
        /// stack, counter and blocker; it does not hide the popups themselves.
        /// </summary>
        public void CloseAll()
        {
            for (int index = openedList.Count - 1; index >= 0; index--)
            {
                Close(openedList[index]);
            }
        }
    }
}
