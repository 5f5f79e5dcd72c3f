// DoozyUI (working replacement): a UIElement registers by name; Show and Hide switch its object (or, unless disableWhenHidden, its content) and raise the in/out animation events at once; hiding a hidden element does nothing.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName;
        public bool startHidden;
        public bool disableWhenHidden;
        public UnityEvent onInAnimationsStart = new UnityEvent();
        public UnityEvent onInAnimationsFinish = new UnityEvent();
        public UnityEvent onOutAnimationsStart = new UnityEvent();
        public UnityEvent onOutAnimationsFinish = new UnityEvent();

        bool visible = true;
        readonly List<GameObject> hiddenContent = new List<GameObject>();

        public bool isVisible { get { return visible && gameObject.activeInHierarchy; } }

        void Awake()
        {
            UIManager.Register(this);
            if (startHidden) Hide(true);
        }

        void OnDestroy() { UIManager.Unregister(this); }

        public void Show(bool instantAction)
        {
            visible = true;
            onInAnimationsStart.Invoke();
            gameObject.SetActive(true);
            foreach (var content in hiddenContent) if (content != null) content.SetActive(true);
            hiddenContent.Clear();
            onInAnimationsFinish.Invoke();
        }

        public void Hide(bool instantAction, bool shouldDisable)
        {
            Hide(instantAction);
        }

        public void Hide(bool instantAction = false)
        {
            if (!visible) return;
            visible = false;
            onOutAnimationsStart.Invoke();
            if (disableWhenHidden)
            {
                gameObject.SetActive(false);
            }
            else
            {
                foreach (Transform child in transform)
                {
                    if (!child.gameObject.activeSelf) continue;
                    hiddenContent.Add(child.gameObject);
                    child.gameObject.SetActive(false);
                }
            }
            onOutAnimationsFinish.Invoke();
        }
    }
}
