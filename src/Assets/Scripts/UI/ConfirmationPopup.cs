/*
 * A reusable confirmation dialog. When its PopupObserver opens, it takes either a JSON string or a
 * ConfirmationBundle, copies the three labels into the Text fields and keeps the okay action.
 * callOkayAction runs that action and hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationPopup : MonoBase
{

    [Serializable]
    public class ConfirmationBundle
    {
        [SerializeField]
        public string okayMessage;
        [SerializeField]
        public string cancelMessage;
        [SerializeField]
        public string windowMessage;
        /// <summary>
        /// JsonUtility does not serialize delegates, so a bundle parsed from JSON arrives with a
        /// null okayAction.
        /// </summary>
        [SerializeField]
        public Action okayAction;

        public ConfirmationBundle(Action okayAction, string windowMessage, string okayMessage = "Okay", string cancelMessage = "Cancel")
        {
            this.okayAction = okayAction;
            this.windowMessage = windowMessage;
            this.okayMessage = okayMessage;
            this.cancelMessage = cancelMessage;
        }
    }

    public Text okayMsg;
    public Text cancelMsg;
    public Text message;

    public Action okayAction;

    public GA.UI.PopupObserver popup;

    protected override void Start()
    {
        popup.onOpenEvent = OnOpenEvent;

        base.Start();
    }

    void OnOpenEvent(object obj)
    {
        ConfirmationBundle cb = null;

        try
        {
            if (obj is string)
            {
                cb = JsonUtility.FromJson<ConfirmationBundle>(obj as string);
            }
            else if (obj is ConfirmationBundle)
            {
                cb = (ConfirmationBundle)obj;
            }
        }catch
        {
            popup.element.Hide(false);
            return;
        }

        // Callers must pass a string or a ConfirmationBundle; any other payload leaves cb null at
        // this point.
        okayMsg.text = cb.okayMessage;
        cancelMsg.text = cb.cancelMessage;
        message.text = cb.windowMessage;
        okayAction = cb.okayAction;
    }

    public void callOkayAction()
    {
        // With a null action, such as one from JSON, pressing okay only closes the popup.
        okayAction?.Invoke();
        popup.element.Hide(false);
    }
}
