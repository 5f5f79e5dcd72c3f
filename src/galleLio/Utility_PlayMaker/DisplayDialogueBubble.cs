/*
 * PlayMaker action that spawns a speech bubble and finishes at once. The text is looked up as a
 * tutorial/ localization key. If the lookup gives null or an empty string, the raw bubbleText is
 * shown instead.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("GA")]
    [Tooltip("Spawns a Speech Bubble at the left side of the screen.")]
    public class DisplayDialogueBubble : FsmStateAction {

        [Tooltip("The text to display in a speech bubble.")]
        public string bubbleText;

        public override void Reset() {
            bubbleText = string.Empty;
        }

        public override void OnEnter() {
            string localizedText = I2.Loc.ScriptLocalization.Get("tutorial/" + bubbleText);
            if (string.IsNullOrEmpty(localizedText)) {
                localizedText = bubbleText;
            }
            SpeechBubblesWindow.Instance.SpawnSpeechBubble(localizedText);
            Finish();
        }
    }
}
