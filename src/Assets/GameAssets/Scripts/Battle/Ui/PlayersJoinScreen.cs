/*
 * Hooks the attached UI element's in-animation and out-animation finished events. When the open
 * animation finishes, OnOpen calls ApplyData, which walks the local room's player dictionary and
 * casts each entry to GAPlayer. playersPanel is not touched by either path.
 */
using UnityEngine;

using UnityEngine.UI;
using System.Collections.Generic;

using GA.Network;
using GA.Scene;
using ExitGames.Client.Photon.LoadBalancing;

namespace GA
{
	public class PlayersJoinScreen : MonoBehaviour
    {
        public LoadingPlayerPanel[] playersPanel;

		DoozyUI.UIElement uiElement;

		void Start()
		{
			uiElement = GetComponent<DoozyUI.UIElement>();

			// Without the UI element component, neither listener is registered and OnOpen never
			// runs.
			if (uiElement != null) {
				uiElement.onInAnimationsFinish.AddListener (OnOpen);
				uiElement.onOutAnimationsFinish.AddListener (OnClose);
			}
		}

        void Update()
        {
        }


		void OnOpen()
		{
            ApplyData();


        }

		void OnClose()
		{

		}

        void ApplyData()
        {
            int count = 0;

            Dictionary<int, ExitGames.Client.Photon.LoadBalancing.Player> playerDict = PhotonNetwork.Instance.LocalRoom.Players;
            foreach (KeyValuePair<int, ExitGames.Client.Photon.LoadBalancing.Player> playerPair in playerDict)
            {
                // The as-cast gives null for any room player that is not a GAPlayer.
                GAPlayer player = playerPair.Value as GAPlayer;
            }
        }

		void OnPlayerReadyToBattle( int peerId )
        {
            for (int i = 0; i < playersPanel.Length; i++)
            {
            }
		}
    }
}
