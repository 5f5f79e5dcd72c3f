/*
 * Keeps the CasualBattleButton passed when the PopupObserver opens. It forwards OnOpen and OnClose
 * to optional callbacks, and on Close it notifies that button and hides the element.
 */
using UnityEngine;

using GA.UI;

namespace GA
{
    public class CasualBattleNoticePopup : MonoBehaviour
    {
        public System.Action OpenActionCallback;
        public System.Action CloseActionCallback;

        public PopupObserver popupObserver;

        private CasualBattleButton casualButton;

        void Start()
        {
            popupObserver.onOpenEvent = OnPopupOpen;
        }

        void OnPopupOpen(object obj)
        {
            // The cast throws if the open payload is not a CasualBattleButton.
            casualButton = (CasualBattleButton)obj;
        }

        public void OnOpen()
        {
            if (OpenActionCallback != null)
            {
                OpenActionCallback();
            }
        }

        public void OnClose()
        {
            if (CloseActionCallback != null)
            {
                CloseActionCallback();
            }
        }

        public void Close()
        {
            // Close depends on OnPopupOpen having run first; otherwise casualButton is still null.
            casualButton.OnCloseNoticePopup();

            popupObserver.element.Hide(false);
        }
    }
}
