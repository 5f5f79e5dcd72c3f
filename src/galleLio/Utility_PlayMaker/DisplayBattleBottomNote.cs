/*
 * PlayMaker action that shows a note in the battle window and finishes at once. The message is
 * looked up as a tutorial/ localization key. If the lookup gives null or an empty string, the raw
 * messageText is shown instead.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("GA")]
    [Tooltip("Spawns a Speech Bubble at the left side of the screen.")]
    public class DisplayBattleBottomNote : FsmStateAction {

        [Tooltip("The text to display at the battle popup at the bottom of screen.")]
        public string messageText;

        public override void Reset() {
            messageText = string.Empty;
        }

        public override void OnEnter() {

            string localizedText = I2.Loc.ScriptLocalization.Get("tutorial/" + messageText);
            if (string.IsNullOrEmpty(localizedText)) {
                localizedText = messageText;
            }
            BattleNoteWindow.Instance.ShowNote(localizedText);
            Finish();
        }
    }
}
