/*
 * Drives a matchmaking popup from the start of its DoozyUI element's in and out animations. On
 * open, it shows the searching text, subscribes to network and matchmaking events, posts a
 * notification to lock buttons, and asks the network to connect. Player joins and leaves rewrite
 * the text with the room's player count. Prepare-to-play, cancellation, failure or a failed
 * connect hide the element, and closing unsubscribes and unlocks buttons. Start must run before
 * the first open because it registers the listeners and loads the localized strings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using GA.Network;

namespace GA
{
    public class BackgroundMatchmakingPopup : MonoBehaviour
    {
        public Text ConnectingText;
        public Image SearchingImage;
        public DoozyUI.UIElement doozyElement;

        string doozyElementName;
        string searchingElementName;
        Vector3 imageInitPos;

        string strMatchConnecting;
        string strSearching;

        void Start()
        {
            imageInitPos = SearchingImage.rectTransform.anchoredPosition3D;

            doozyElementName = doozyElement.elementName;

            searchingElementName = "searching";

            // Both listeners are added only here, so OnOpen and OnClose fire only for animations
            // that start after Start has run.
            doozyElement.onInAnimationsStart.AddListener(OnOpen);
            doozyElement.onOutAnimationsStart.AddListener(OnClose);
            strMatchConnecting = I2.Loc.ScriptLocalization.Get("matchmaking/match_connnecting");
            strSearching = I2.Loc.ScriptLocalization.Get("matchmaking/searching_match");
            UpdateText(strSearching);
        }

        void OnDisable()
        {
            // Unsubscribing here keeps the network singletons from calling handlers on a disabled
            // popup.
            UnbindEvents();
            Notification.Post("BUTTON_GROUP_ENABLE", "matchlock");
        }

        private void OnOpen()
        {
            UpdateText(strSearching);
            BindEvents();
            Notification.Post("BUTTON_GROUP_DISABLE", "fulllock");
            // A false return hides the popup right away, through the same hide call that the
            // cancel and failure events use.
            if (!PhotonNetwork.Instance.ConnectToServer())
            {
                Debug.Log("Failed to connect to server");
                DoozyUI.UIManager.HideUiElement(doozyElementName);
            }
        }

        void OnClose()
        {
            UnbindEvents();
            Notification.Post("BUTTON_GROUP_ENABLE", "fulllock");
        }


        void BindEvents()
        {
            // Removing first keeps each handler attached at most once, even if the popup opens
            // twice without closing; removing a handler that is not attached does nothing.
            UnbindEvents();
            PhotonNetwork.Instance.OnJoin += OnJoinedPlayer;
            PhotonNetwork.Instance.OnLeave += OnLeavedPlayer;
            PhotonMatchmaking.Instance.OnPrepareToPlay += OnPrepareToPlay;
            PhotonMatchmaking.Instance.OnMatchmakingCancelled += OnMatchmakingCancelled;
            PhotonMatchmaking.Instance.OnMatchmakingFailed += OnMatchmakingFailed;
        }

        void UnbindEvents()
        {
            PhotonNetwork.Instance.OnJoin -= OnJoinedPlayer;
            PhotonNetwork.Instance.OnLeave -= OnLeavedPlayer;
            PhotonMatchmaking.Instance.OnPrepareToPlay -= OnPrepareToPlay;
            PhotonMatchmaking.Instance.OnMatchmakingCancelled -= OnMatchmakingCancelled;
            PhotonMatchmaking.Instance.OnMatchmakingFailed -= OnMatchmakingFailed;
        }

        void UpdateText(string newText)
        {
            ConnectingText.text = newText;
        }

        void OnJoinedPlayer(GAPlayer player)
        {
            int current = PhotonNetwork.Instance.LocalRoom.PlayerCount;
            int max = PhotonNetwork.Instance.LocalRoom.MaxPlayers;
            // For example, with 2 of 4 players and a connecting string of "Connecting", the text
            // becomes " Connecting - 2/4", with the leading space kept.
            string str = string.Format(" {0} - {1}/{2}", strMatchConnecting, current, max);
            UpdateText(str);
        }

        void OnLeavedPlayer(GAPlayer player)
        {
            // Builds the same text as OnJoinedPlayer from the room's counts at the time of the
            // event.
            int current = PhotonNetwork.Instance.LocalRoom.PlayerCount;
            int max = PhotonNetwork.Instance.LocalRoom.MaxPlayers;
            string str = string.Format(" {0} - {1}/{2}", strMatchConnecting, current, max);
            UpdateText(str);
        }

        void OnPrepareToPlay()
        {
            // All three ending events hide the popup by the element name captured in Start.
            DoozyUI.UIManager.HideUiElement(doozyElementName);
        }

        void OnMatchmakingCancelled()
        {
            DoozyUI.UIManager.HideUiElement(doozyElementName);
        }

        void OnMatchmakingFailed()
        {
            DoozyUI.UIManager.HideUiElement(doozyElementName);
        }

        IEnumerator Searching()
        {
            float radius = 50f;
            float speed = 3f;

            while (true)
            {
                Vector3 newPos = new Vector3(Mathf.Sin(Time.time * speed), Mathf.Cos(Time.time * speed), 0);

                SearchingImage.rectTransform.anchoredPosition3D = newPos * radius + imageInitPos;
                yield return new WaitForEndOfFrame();
            }
        }

    }
}
