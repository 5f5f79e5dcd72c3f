/*
 * On click, marks the next battle as ranked, locks this button and shows the matchmaking progress
 * popup.
 */
using UnityEngine;
using DoozyUI;
using GA.Modules.Matchmaking;

namespace GA {
	public class BattleButton : BattleButtonBase {		
		public override void OnClicked() {
			PhotonMatchmaking.Instance.currentBattleType = BattleType.kRank;

			Deactivate ();
			OpenMatchmakingProgressUI ();
		}		
	}
}
