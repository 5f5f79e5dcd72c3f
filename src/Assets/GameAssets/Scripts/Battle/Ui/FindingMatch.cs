/*
 * Drives the matchmaking wait screen. While enabled, it listens for match-found and match-updated
 * messages and the matchmaking singleton's prepare-to-play event, and unbinds them on disable. A
 * found match updates the label and disconnects with the training-to-free-for-all reason, and
 * prepare-to-play loads "MatchLoadingScene". The cancel button requests cancellation, whose
 * callback disconnects and loads "MainMenu".
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GA.Network;
using GA.Scene;

using GameSparks.Core;

namespace GA
{
	public class FindingMatch : MonoBehaviour 
    {
		
        public Text matchInfo;

        public Button CancelButton;

		void OnEnable()
		{
			Debug.Log("~~~~~FindingMatch : OnEnable");
			// Pairing binding in OnEnable with unbinding in OnDisable keeps repeated enable cycles
			// from stacking duplicate handlers.
			BindingEvents ();
		}

        void Start()
        {
            CancelButton.onClick.AddListener(OnClicked_MatchCancel);
        }

		void BindingEvents()
		{
			MatchFoundMessage.Listener += OnMatchFound;
            MatchUpdatedMessage.Listener += OnMatchUpdated;

            PhotonMatchmaking.Instance.OnPrepareToPlay += OnPrepareToPlay;
		}

		void UnbindingEvents()
		{
			Debug.Log("FindingMatch - UnbindingEvents");
			MatchFoundMessage.Listener -= OnMatchFound;
            MatchUpdatedMessage.Listener -= OnMatchUpdated;

            PhotonMatchmaking.Instance.OnPrepareToPlay -= OnPrepareToPlay;
		}


        void OnMatchFound(MatchFoundMessage message)
        {
            matchInfo.text = "Match Found!!";

            PhotonNetwork.Instance.Disconnect(GameDisconnectedReason.kToMoveFreeForAllFromTraining);
        }

        void OnMatchUpdated(MatchUpdatedMessage message)
        {
        }


        void OnGameSparksMatchmakingCancel(MatchmakingResponse response)
        {
            PhotonNetwork.Instance.Disconnect(GameDisconnectedReason.kNone);
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        }



		void OnPrepareToPlay()
		{
			// OnDisable unbinds again when the scene unloads. Removing handlers that are no longer
			// attached leaves the delegates unchanged.
			UnbindingEvents ();
            UnityEngine.SceneManagement.SceneManager.LoadScene("MatchLoadingScene");
		}

		void OnDisable()
		{
			Debug.Log("~~~~~FindingMatch : OnDisable");
			UnbindingEvents ();
		}


        void OnClicked_MatchCancel()
        {
            GameSparksMatchmaking.Instance.CancelGameSparksMatchmaking(OnGameSparksMatchmakingCancel);
        }
	}
}
