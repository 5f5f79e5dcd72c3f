/*
 * Drives the connecting-to-players popup. Opening it subscribes to Photon client state and room
 * events, GameSparks match messages and the matchmaking prepare-to-play event, and starts a
 * one-second timer. For the Photon server type it also connects, and reaching the master server
 * then starts free-for-all matchmaking. Room joins and leaves and GameSparks match updates refresh
 * the "current / max" text, and three or more players lock the buttons. Close records a reason,
 * stops the dots and timer and hides the popup, and OnClose loads the match loading scene only for
 * the loading reason.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GA.Modules.Horde;
using GA.Social;
using GA.Social.Photon;
using Challenge;
using I2.Loc;
using GameSparks.Api.Messages;
using System.Linq;
using GA.Network;
using GameSparks.Api.Responses;

namespace GA
{
    public class ConnectingToPlayers : MonoBehaviour
    {
        public Button CancelButton;
        public Button EnteringTrainingButton;

        public Text MatchedPlayersText;
        public Text TimeText;

        public LoadingDots Dots;

        /// <summary>
        /// Seconds spent searching, shown and then incremented on each timer tick.
        /// </summary>
        private int waitingTime = 0;
        /// <summary>
        /// Pre-start countdown, reset to 10 by Init and by ChangeState(false).
        /// </summary>
        private int gameWillStartTime = 10;

        private string strWaitingTime;
        private string strGameStart;

        /// <summary>
        /// Chooses which counter the timer shows, and only ChangeState sets it.
        /// </summary>
        private bool gameWillStart = false;
        private bool StopFindingMatch = false;

        private const string doozyElementName = "Popup/ConnectingPlayers";

        /// <summary>
        /// Only the Photon value makes OnOpen connect; with GameSpark nothing is connected from
        /// here.
        /// </summary>
        public MatchmakingServer ServerType;

        public enum MatchmakingServer
        {
            Photon,
            GameSpark
        }

        private enum CloseReasonType
        {
            kNone,
            kCancel,
            kLoading
        }

        private CloseReasonType closeType = CloseReasonType.kNone;

        void Awake()
        {
        }

        void Start()
        {
            strWaitingTime = ScriptLocalization.Get("matchmaking/waiting_time");
            strGameStart = ScriptLocalization.Get("matchmaking/starting_time");

            // Button listeners are added once here rather than in Init, which runs on every open.
            CancelButton.onClick.AddListener(OnClicked_CancelButton);
            EnteringTrainingButton.onClick.AddListener(OnClicked_EntertoTraining);
        }

        void Init()
        {
            Dots.PlayAnimation();

            // Ticks every second with no initial delay until Close cancels it by the same method
            // name.
            InvokeRepeating("UpdateMatchingTime", 0, 1);

            waitingTime = 0;
            gameWillStartTime = 10;

            UpdatePlayerText("Finding Match");

            StopFindingMatch = false;
            CancelButton.interactable = true;
            EnteringTrainingButton.interactable = true;

            // Each subscription added here is removed in OnDisable, so reopening after a disable
            // does not add the handlers twice.
            PhotonMatchmaking.Instance.OnPrepareToPlay += OnPrepareToPlay;

            GA.Network.PhotonNetwork.Instance.Client.OnStateChangeAction += OnClientStatus;
            GA.Network.PhotonNetwork.Instance.Client.OnEventAction += OnEvent;

            MatchNotFoundMessage.Listener += OnMatchNotFound;
            MatchFoundMessage.Listener += OnMatchFound;
            MatchUpdatedMessage.Listener += OnMatchUpdated;
        }

        void UpdatePlayerText(int curParticipants, int maxPlayer)
        {
            MatchedPlayersText.text = string.Format("{0} / {1}", curParticipants, maxPlayer);
        }

        void UpdatePlayerText(string text)
        {
            MatchedPlayersText.text = text;
        }

        /// <summary>
        /// The post-decrement shows the current value before lowering it, and Mathf.Max holds the
        /// shown value at 0 once the counter goes negative, so starting at 10 the ticks show 10, 9,
        /// … 0, 0.
        /// </summary>
        void UpdateMatchingTime()
        {
            string time;

            if (gameWillStart)
                time = string.Format(strGameStart, Mathf.Max(0, gameWillStartTime--));
            else
                time = string.Format(strWaitingTime, waitingTime++);

            TimeText.text = time;
        }

        /// <summary>
        /// Entering the countdown resets the waiting counter. Leaving it resets the countdown to
        /// 10, so a later start counts from 10 again.
        /// </summary>
        void ChangeState(bool start)
        {
            gameWillStart = start;

            if (start)
                waitingTime = 0;
            else
                gameWillStartTime = 10;
        }

        void DisableAllButtons()
        {
            CancelButton.interactable = false;
            EnteringTrainingButton.interactable = false;
        }

        /// <summary>
        /// The buttons lock at once, but the popup closes only when the GameSparks cancel response
        /// arrives. Photon is disconnected with the leave-match reason.
        /// </summary>
        void OnClicked_CancelButton()
        {
            GameSparksMatchmaking.Instance.CancelGameSparksMatchmaking(OnGameSparksMatchmakingCancel);

            DisableAllButtons();
            UpdatePlayerText("Cancelling");

            GA.Network.PhotonNetwork.Instance.Disconnect(GameDisconnectedReason.kLeaveMatch);
        }

        void OnClicked_EntertoTraining()
        {
            DisableAllButtons();
            UpdatePlayerText("Connecting....");
        }

        /// <summary>
        /// If the Photon connect fails, the popup closes straight away with the cancel reason, so
        /// no scene is loaded.
        /// </summary>
        public void OnOpen()
        {
            Init();

            if (ServerType == MatchmakingServer.Photon)
            {
                if (!GA.Network.PhotonNetwork.Instance.ConnectToServer())
                    Close(CloseReasonType.kCancel);
            }
        }

        /// <summary>
        /// Only the loading reason loads a scene; the none and cancel reasons leave the current
        /// scene in place.
        /// </summary>
        public void OnClose()
        {
            Debug.Log("MatchConnectingController - OnClose");

            switch (closeType)
            {
                case CloseReasonType.kNone:
                    break;
                case CloseReasonType.kCancel:
                    break;
                case CloseReasonType.kLoading:
                    UnityEngine.SceneManagement.SceneManager.LoadScene("MatchLoadingScene");
                    break;
            }
        }

        void Close(CloseReasonType reason)
        {
            closeType = reason;

            if (Dots != null)
                Dots.StopAnimation();

            CancelInvoke("UpdateMatchingTime");

            DoozyUI.UIManager.HideUiElement(doozyElementName);
        }

        void OnEvent(ExitGames.Client.Photon.EventData eventData)
        {
            switch (eventData.Code)
            {
                case (byte)PhotonCustomEvent.kJoined:
                    OnJoinedPlayer();
                    break;
                case (byte)PhotonCustomEvent.kLeaved:
                    OnLeavedPlayer();
                    break;
            }
        }

        void OnClientStatus(ExitGames.Client.Photon.LoadBalancing.ClientState status)
        {
            // Matchmaking starts only when the client reaches ConnectedToMaster; every other state
            // is ignored.
            if (status != ExitGames.Client.Photon.LoadBalancing.ClientState.ConnectedToMaster)
                return;

            PhotonMatchmaking.Instance.StartMatchmaking(MatchmakingModeType.kFreeForAll);  
        }

        void OnPrepareToPlay()
        {
            Close(CloseReasonType.kLoading);
        }

        void OnJoinedPlayer()
        {
            int curParticipants = GA.Network.PhotonNetwork.Instance.Client.CurrentRoom.PlayerCount;
            int maxPlayer = GA.Network.PhotonNetwork.Instance.Client.CurrentRoom.MaxPlayers;

            UpdatePlayerText(curParticipants, maxPlayer);

            // For example, a room at three of four players shows "3 / 4" and locks both the cancel
            // and training buttons.
            if (curParticipants >= 3)
                DisableAllButtons();
        }

        /// <summary>
        /// A leave updates the count but does not unlock buttons that were locked at three players.
        /// </summary>
        void OnLeavedPlayer()
        {
            int curParticipants = GA.Network.PhotonNetwork.Instance.Client.CurrentRoom.PlayerCount;
            int maxPlayer = GA.Network.PhotonNetwork.Instance.Client.CurrentRoom.MaxPlayers;

            UpdatePlayerText(curParticipants, maxPlayer);
        }

        public void OnMatchFound(MatchFoundMessage message)
        {
            DisableAllButtons();
            Debug.Log("MatchConnectingController : OnMatchFound");
        }

        public void OnMatchNotFound(MatchNotFoundMessage message)
        {       
            Debug.Log("MatchConnectingController : No Match Found...");
        }

        public void OnMatchUpdated(MatchUpdatedMessage message)
        {
            Debug.Log("Opponents: " + message.Participants.Count());

            int curParticipants = message.Participants.Count();
            // The countdown starts only on the first update with three or more participants, so
            // later updates at 3 or 4 do not restart it. Dropping below three returns to waiting,
            // and the shown maximum is fixed at 4.
            if (curParticipants >= 3 && !gameWillStart)
                ChangeState(true);
            else if (curParticipants < 3)
                ChangeState(false);

            UpdatePlayerText(curParticipants, 4);
        }

        /// <summary>
        /// The response is not inspected, so the popup closes with the cancel reason either way.
        /// </summary>
        void OnGameSparksMatchmakingCancel(MatchmakingResponse response)
        {
            Close(CloseReasonType.kCancel);
        }

        void OnDisable()
        {
            GA.Network.PhotonNetwork.Instance.Client.OnStateChangeAction -= OnClientStatus;
            GA.Network.PhotonNetwork.Instance.Client.OnEventAction -= OnEvent;

            MatchNotFoundMessage.Listener -= OnMatchNotFound;
            MatchFoundMessage.Listener -= OnMatchFound;
            MatchUpdatedMessage.Listener -= OnMatchUpdated;

            PhotonMatchmaking.Instance.OnPrepareToPlay -= OnPrepareToPlay;
        }
    }
}
