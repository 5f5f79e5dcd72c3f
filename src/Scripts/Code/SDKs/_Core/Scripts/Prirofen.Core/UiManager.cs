/*
 * Opens UI screens from the ui resource folder and keeps a back stack of name and parameter pairs,
 * so screens can be reopened. Each open screen stays in a list until its destroy event removes it,
 * and Clear closes them all. Back closes everything, discards the current entry and reopens the
 * previous one, which OpenUI pushes onto the stack again. Escape triggers Back unless a
 * PopupManager has popups open.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prirofen.Core
{
    public class UiManager : MonoBase
    {
        public const string UI_BASE_PATH = "ui";

        List<UiBase> uiList = new List<UiBase>();
        Stack<KeyValuePair<string, object[]>> uiStack = new Stack<KeyValuePair<string, object[]>>();
        public int BackCount { get { return uiStack.Count; } }
        public string CurrentUiName { get; private set; }

        protected override void Start()
        {
            base.Start();
        }

        public UiBase OpenUI(string name, params object[] data)
        {
            Debug.LogFormat("Opening UI [{0}]", name);
            CurrentUiName = name;

            var res = string.Format("{0}/{1}", UI_BASE_PATH, name);

            var ui = this.LoadRes<UiBase>(res, true, null);
            // A backBlock screen empties the history, so Back cannot return past it.
            if (ui.backBlock)
            {
                uiStack.Clear();
            }

            if (!ui.backIgnore)
            {
                uiStack.Push(new KeyValuePair<string, object[]>(name, data));
            }

            uiList.Add(ui);
            ui.OnDestroyObject += OnUIClose;

            // An exception thrown by Open is logged and not rethrown, so UI_OPEN is still raised
            // and the screen is still returned.
            try
            {
                ui.Open(data);
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }


            GlobalEvent.Invoke("UI_OPEN", name);

            return ui;
        }
        void OnUIClose(MonoBase mb)
        {
            uiList.Remove(mb as UiBase);
        }

        public void Clear()
        {
            foreach (var ui in uiList)
            {
                ui.Close();
            }
        }

        public bool Back()
        {
            // Back needs at least two entries, the current screen and one to return to. For
            // example, with stack [A, B], B is discarded, then A is popped and reopened, which
            // pushes it again and leaves [A].
            if (uiStack.Count > 1)
            {
                Clear();
                uiStack.Pop();

                var top = uiStack.Pop();
                OpenUI(top.Key, top.Value);
                return true;
            }
            return false;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PopupManager popups = FindObjectOfType<PopupManager>();
                if (popups == null || !popups.IsBlocking)
                {
                    Back();
                }
            }
        }
    }
}
