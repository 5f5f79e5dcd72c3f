using System;
using UnityEngine;
using UnityEngine.UI;

namespace GA
{
    public class GlobalPopup : MonoBehaviour
    {
        public Text messageText;

        private Action action;

        public GlobalPopup SetMessage(string message)
        {
            messageText.text = message;
            return this;
        }

        public GlobalPopup SetAction(Action action)
        {
            this.action = action;
            return this;
        }

        public void OnClickOkay()
        {
            gameObject.SetActive(false);
            if (action != null)
            {
                action();
            }
        }
    }
}
