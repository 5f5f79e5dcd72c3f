// DoozyUI's UIElement (working replacement): Show and Hide switch the object and raise the in/out animation events at once.
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName;
        public UnityEvent onInAnimationsStart = new UnityEvent();
        public UnityEvent onOutAnimationsStart = new UnityEvent();

        public bool isVisible { get { return gameObject.activeSelf; } }

        public void Show(bool instantAction)
        {
            gameObject.SetActive(true);
            onInAnimationsStart.Invoke();
        }

        public void Hide(bool instantAction)
        {
            onOutAnimationsStart.Invoke();
            gameObject.SetActive(false);
        }
    }
}
