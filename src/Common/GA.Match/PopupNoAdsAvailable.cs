/*
 * On open, shows the translated text for whatever key data the popup received, using a child
 * PopupObserver when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GA.UI.Popups
{
    public class PopupNoAdsAvailable : MonoBehaviour
    {
        public PopupObserver popupObserver;
        public Text adText;

        void Start()
        {
            if (popupObserver == null)
            {
                popupObserver = gameObject.GetComponentInChildren<PopupObserver>();
            }
            popupObserver.onOpenEvent = OnOpen;
        }

        void OnOpen(object data)
        {
            adText.text = LanguageTools.Translate(data.ToString(), true);
        }
    }
}
