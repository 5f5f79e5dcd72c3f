/*
 * Runs the lobby's row of battle-mode buttons and the cancel button that replaces them during
 * matchmaking. Start shows the first button and builds a circular index over the button array so
 * the arrows can step through it. It also subscribes to PhotonMatchmaking events. A battle click
 * checks for internet, hands off to the selected button and locks the arrows. Matchmaking events
 * then swap the view between the battle buttons and the cancel button. OnEnable resubscribes and
 * restores the view that matches the current matchmaking step, and OnDisable unsubscribes. In the
 * Tutorial scene the buttons are hidden and OnEnable and OnDisable do nothing.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GA {
    /// <summary>
    /// Class to control both UIs and Logics of Battle Buttons
    /// </summary>
    public class BattleButtonController : MonoBehaviour {
        /// <summary>
        /// Set only at the end of Start. Unity runs the first OnEnable before Start, so this flag
        /// keeps OnEnable from touching the buttons and events before they are set up.
        /// </summary>
        bool isIntialized = false;
        NetworkChecker checker;

        [SerializeField]
        BattleButtonBase[] BattleButtons;    //  List of buttons
        /// <summary>
        /// The button the arrows currently point at. It is the one that receives battle clicks and
        /// that ShowBattleButton and ShowCancelButton show or hide.
        /// </summary>
        BattleButtonBase currentButton; //  Pointer to buttons

        [SerializeField]
        Button leftArrow;
        [SerializeField]
        Button RightArrow;

        public Button BattleButton;
        public Button CancelButton;

        /// <summary>
        /// Created in Start over the array's index range 0 to Length-1. The arrow handlers use its
        /// previous and next numbers directly as indexes into BattleButtons.
        /// </summary>
        CircularIndex currentButtonIndex;

        private void Awake() {
        }

        void OnEnable() {
            if(SceneManager.GetActiveScene().name == "Tutorial") {
                return;
            }

            if(isIntialized) {
                BindEvents();

                // Joining or joined means a search is running, so the cancel button is shown. None
                // means idle, so the battle button returns. Any other step leaves the current view
                // unchanged.
                if(PhotonMatchmaking.Instance.CurMatchmakingStep == MatchmakingStepType.kJoining || PhotonMatchmaking.Instance.CurMatchmakingStep == MatchmakingStepType.kJoined) {
                    ShowCancelButton();
                }
                else if(PhotonMatchmaking.Instance.CurMatchmakingStep == MatchmakingStepType.kNone) {
                    ShowBattleButton();
                }
            }
        }


        void Start() {
            // Needs at least one serialized button, because InitBattleButtons reads
            // BattleButtons[0]. An empty array throws there.
            InitBattleButtons();
            CancelButton.gameObject.SetActive(false);
            
            checker = new NetworkChecker();

            // initialize currnet Battle Button index
            currentButtonIndex = new CircularIndex(0, 0, BattleButtons.Length - 1);

            BindEvents();

            isIntialized = true;

            // Events are still bound above in the Tutorial scene, but every button is hidden
            // afterwards, so nothing is selectable.
            if(SceneManager.GetActiveScene().name == "Tutorial") {
                foreach(BattleButtonBase b in BattleButtons) {
                    b.Hide();
                }
            }
        }

        private void InitBattleButtons() {
            foreach(BattleButtonBase b in BattleButtons) {
                b.Show();
                b.Activate();
            }

            // Every button has just been shown and activated. SetCurrentButton then hides all of
            // them and re-shows only the first, so a single button is visible.
            SetCurrentButton(BattleButtons[0]);
        }

        /// <summary>
        /// Sends the app version to the GameSparks "validateClientVersion" event. On a reply
        /// without errors, ResponseVersionHandler receives OnClicked_BattleButton and
        /// ShowUpdatePopup as its two callbacks. An error reply is only logged, so neither a search
        /// nor a popup follows.
        /// </summary>
        public void ValidateGSVersionForBattle() {
            new GameSparks.Api.Requests.LogEventRequest()
                .SetEventKey("validateClientVersion")
                .SetEventAttribute("version", Application.version)
                .Send((response) => {
                    if(response.HasErrors) {
                        Debug.LogError("GameSparks Error on [ValidateClientVersion]");
                    }
                    else {
                        GSGANet.ResponseVersionHandler(response, OnClicked_BattleButton, ShowUpdatePopup);
                    }
                });
        }   // public void ValidateGSVersionForBattle()

        public void ShowUpdatePopup() {
            DoozyUI.UIManager.ShowNotification("PopupUpdateClient");
        }   // public void ShowUpdatePopup()

        /// <summary>
        /// Delegates the actual search to the selected button's OnClicked. This is reached either
        /// directly or after the version check.
        /// </summary>
        public void OnClicked_BattleButton() {
            // Check if user is disconnected to internet
            if(checker.hasInternetConnection()) {
                currentButton.OnClicked();
                Notification.Post("MATCH_SEARCH_START");

                // The arrows stay locked so the mode cannot change during a search.
                // OnClicked_CancelButton or ShowBattleButton unlock them again.
                leftArrow.interactable = false;
                RightArrow.interactable = false;

                UnityAnalyticsJsonParser.Get.StartTimerWhenButtonPressed(Time.time);
            }
            else {
                // When offline, no search starts. The popup's action calls ShowBattleButton to
                // restore an interactive battle button.
                var message = ScriptLocalization.Get("internet_disconnected_pop_up/disconnect_message");

                UIPopupManager.Instance.OpenGlobalPopup()
                .SetMessage(message)
                .SetAction(() => {
                    ShowBattleButton();
                });
            }
        }

        public void OnClicked_CancelButton() {
            // BattleButton stays non-interactable until ShowBattleButton runs, which happens when
            // the matchmaker raises OnMatchmakingCancelled.
            BattleButton.interactable = false;
            PhotonMatchmaking.Instance.CancelMatchmaking();

            leftArrow.interactable = true;
            RightArrow.interactable = true;

            Notification.Post("MATCH_SEARCH_CANCEL");
        }

        public void OnClicked_LeftArrow() {
            int num = currentButtonIndex.GetPrevNumber();
            SetCurrentButton(BattleButtons[num]);
        }

        public void OnClicked_RightArrow() {
            int num = currentButtonIndex.GetNextNumber();
            SetCurrentButton(BattleButtons[num]);

        }

        void SetCurrentButton(BattleButtonBase newbutton) {
            // A null argument is ignored, so the previous button stays current and visible.
            if(newbutton != null) {
                foreach(BattleButtonBase b in BattleButtons) {
                    b.Hide();
                }

                // Set new one
                currentButton = newbutton;
                currentButton.Show();
                currentButton.Activate();
            }
        }

        #region Event Handlers
        private void BindEvents() {
            // Removing the handlers first keeps repeated calls from Start and each OnEnable from
            // subscribing the same handler twice.
            UnbindEvents();

            // If no matchmaking instance exists yet, nothing is bound and the handlers below never
            // run.
            if(PhotonMatchmaking.Instance != null) {
                PhotonMatchmaking.Instance.OnPrepareToPlay += OnPrepareToPlay;
                PhotonMatchmaking.Instance.OnMatchmakingCancelled += OnMatchmakingCancelled;
                PhotonMatchmaking.Instance.OnMatchmakingFailed += OnMatchmakingFailed;

                PhotonMatchmaking.Instance.OnMatchmakingSucceed += OnMatchmakingSucceed;
            }
        }

        private void UnbindEvents() {
            if(PhotonMatchmaking.Instance != null) {
                PhotonMatchmaking.Instance.OnPrepareToPlay -= OnPrepareToPlay;
                PhotonMatchmaking.Instance.OnMatchmakingCancelled -= OnMatchmakingCancelled;
                PhotonMatchmaking.Instance.OnMatchmakingFailed -= OnMatchmakingFailed;

                PhotonMatchmaking.Instance.OnMatchmakingSucceed -= OnMatchmakingSucceed;
            }
        }

        /// <summary>
        /// Once a match is about to start, every mode button and the cancel button are locked so
        /// neither can be pressed.
        /// </summary>
        private void OnPrepareToPlay() {
            foreach(var b in BattleButtons) {
                b.Deactivate();
            }

            CancelButton.interactable = false;
        }

        private void OnMatchmakingCancelled() {
            ShowBattleButton();
        }

        private void OnMatchmakingFailed() {
            ShowBattleButton();
        }

        private void OnMatchmakingSucceed() {
            DebugRoot.console().Print("BattleButtonController::OnMatchmakingSucceed");
            ShowCancelButton();
        }

        /// <summary>
        /// Restores the idle view: the selected button is shown and active, the battle button is
        /// clickable, the cancel button is hidden and the arrows are unlocked.
        /// </summary>
        private void ShowBattleButton() {
            currentButton.Show();
            currentButton.Activate();
            BattleButton.interactable = true;

            CancelButton.gameObject.SetActive(false);

            if(CancelButton.gameObject.activeSelf) {
                CancelButton.interactable = false;
            }

            leftArrow.interactable = true;
            RightArrow.interactable = true;
        }

        /// <summary>
        /// Swaps the selected mode button for the cancel button. The cancel button becomes
        /// interactable only if the mode button's GameObject is still active after Hide.
        /// </summary>
        private void ShowCancelButton() {
            currentButton.Hide();
            currentButton.Deactivate();

            CancelButton.gameObject.SetActive(true);

            if(currentButton.gameObject.activeSelf) {
                CancelButton.interactable = true;
            }
        }

        private void OnDisable() {
            // Outside the Tutorial scene, the handlers are removed so that a disabled controller
            // receives no matchmaking callbacks.
            if(SceneManager.GetActiveScene().name != "Tutorial") {
                UnbindEvents();
            }
        }

        #endregion
    }
}
