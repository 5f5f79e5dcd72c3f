/*
 * Game-starting countdown banner that listens from Start until destroyed for Photon room joins and
 * leaves and for matchmaking prepare and cancel events. A join that brings the room to three or
 * more players shows the popup and sets a 10-second count. Prepare-to-play sets 5 seconds and
 * either shows the popup or restarts the count if it is already open. Opening starts a coroutine
 * that writes the remaining seconds once a second and then loads the match loading scene. Dropping
 * below three players while open stops the count and hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections;
using DoozyUI;
using GA.Network;

namespace GA
{
	public class PopupGameStarting : UnityEngine.MonoBehaviour
	{

		public Text bannerText = null;
		public int timeTextSize = 20;
		/// <summary>
		/// Hex colour with alpha, used inside the rich-text color tag around the seconds.
		/// </summary>
		public string timeTextColorCode = "FFBE13FF";

		string strGameStart;

		int countTime = 5;

		bool opended = false;

		Coroutine countDownCoroutine;

		void Start() {
			bannerText.text = string.Empty;

			PhotonMatchmaking.Instance.OnPrepareToPlay += OnPrepareToPlay;
			PhotonMatchmaking.Instance.OnMatchCancelled += OnMatchCancelled;

			GA.Network.PhotonNetwork.Instance.OnJoin += OnJoinedPlayer;
			GA.Network.PhotonNetwork.Instance.OnLeave += OnLeavedPlayer;

		}

		public void OnOpen() {
			strGameStart = ScriptLocalization.Get("matchmaking/starting_time");


			opended = true;
			UIManager.SendGameEvent("screen_battle_show");
			StartCountDownCoroutine ();

			Notification.Post("MATCH_SEARCH_FOUND");
			Notification.Post ("BUTTON_GROUP_DISABLE", "fulllock");

		}

		public void OnClose()
		{
			Close ();
		}

		void StartCountDownCoroutine() {
			StartCountDownCoroutine (countTime);
		}

		void StartCountDownCoroutine(int time) {
			StopCountDownCoroutine ();
			// The coroutine is started by name so OnLeavedPlayer can also stop it by name. Any
			// running count is stopped first, so at most one countdown is active.
			countDownCoroutine = StartCoroutine ("Count", time);
		}

		void StopCountDownCoroutine() {
			if (countDownCoroutine != null) {
				StopCoroutine (countDownCoroutine);
				countDownCoroutine = null;
			}
		}

		/// <summary>
		/// With a count of 5 the banner shows 5, 4, 3, 2 and 1 for one second each, then the scene
		/// loads. The loop condition keeps the shown value at 1 or above.
		/// </summary>
		IEnumerator Count(int countTime) {
			int time = countTime;			
			while (time > 0) {				
				string timeString = string.Format("<color=#{0}><size={1}>{2}</size></color>", timeTextColorCode, timeTextSize, Mathf.Max(0, time--));

				bannerText.text = string.Format(strGameStart.ToUpper(), timeString);
				yield return new WaitForSeconds (1.0f);
			}

			UnityEngine.SceneManagement.SceneManager.LoadScene ("MatchLoadingScene");
		}

		void OnPrepareToPlay() {
			countTime = 5;

			if (!opended)
				UIManager.ShowUiElement ("Popup/GameStarting");
			else
				StartCountDownCoroutine ();		
		}

		void OnJoinedPlayer(GAPlayer player)
		{			
			int curParticipants = GA.Network.PhotonNetwork.Instance.LocalRoom.PlayerCount;
			int maxPlayer = GA.Network.PhotonNetwork.Instance.LocalRoom.MaxPlayers;

			if (curParticipants >= 3) {				
				UIManager.ShowUiElement ("Popup/GameStarting");

				countTime = 10;
			}
		}

		void OnLeavedPlayer(GAPlayer player)
		{
			int curParticipants = GA.Network.PhotonNetwork.Instance.LocalRoom.PlayerCount;
			int maxPlayer = GA.Network.PhotonNetwork.Instance.LocalRoom.MaxPlayers;

			if (opended && curParticipants < 3) {
				StopCoroutine ("Count");
				UIManager.HideUiElement ("Popup/GameStarting");
			}
		}		

		void OnMatchCancelled()
		{
			UIManager.HideUiElement ("Popup/GameStarting");
		}

		void Close() {
			opended = false;

			StopCountDownCoroutine ();
		}

		void OnDestroy() {
			GA.Network.PhotonNetwork.Instance.OnJoin -= OnJoinedPlayer;
			GA.Network.PhotonNetwork.Instance.OnLeave -= OnLeavedPlayer;

			PhotonMatchmaking.Instance.OnPrepareToPlay -= OnPrepareToPlay;
			PhotonMatchmaking.Instance.OnMatchCancelled -= OnMatchCancelled;
		}

		/// <summary>
		/// Disabling clears the opened flag, so the next prepare-to-play shows the popup again
		/// instead of only restarting the count.
		/// </summary>
		void OnDisable() {			
			Close ();
		}
	}
}
