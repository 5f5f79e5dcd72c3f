/*
 * PlayMaker action that shows or hides the tutorial dialogue and moves the tutorial focus
 * highlight, each after its own delay. OnEnter runs a step at once when its delay is zero or less.
 * OnUpdate runs each delayed step once when the shared timer reaches its delay. The action
 * finishes when the timer has reached both delays.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using DoozyUI;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("GA")]
    [Tooltip("Changes the Main Dialogue's Text")]
    public class ChangeDialogueText : FsmStateAction {

        public float preSpawnDelay = 0f;

        [Header("Dialogue Feature")]
        public bool showDialogue = true;

        public string newString;

        public bool isLeftside = true;

        public bool enableFullScreenBlocker = true;

        [Header("Focus Feature")]

        public bool showFocus = false;

        public RectTransform focusObject;

        public float focusDelay;

        private float timer;

        private bool dialogueDone = false;

        private bool focusDone = false;

        public override void Reset() {
            preSpawnDelay = 0f;

            newString = string.Empty;

            isLeftside = true;

            enableFullScreenBlocker = true;

            showDialogue = true;

            focusObject = null;
            showFocus = false;
            focusDelay = 0f;
        }

        /// <summary>
        /// The flags and timer are reset here because PlayMaker reuses the same action instance
        /// each time the state is entered.
        /// </summary>
        public override void OnEnter() {
            timer = 0f;
            dialogueDone = false;
            focusDone = false;
            if (preSpawnDelay <= 0.0f) {
                DisplayDialogueText();
            }
            if(focusDelay <= 0.0f) {
                FocusRectTransform();
            }
        }

        public override void OnUpdate() {
            timer += Time.deltaTime;
            if (preSpawnDelay > 0.0f && timer >= preSpawnDelay && !dialogueDone) {
                DisplayDialogueText();
                dialogueDone = true;
            }
            if (focusDelay > 0.0f && timer >= focusDelay && !focusDone) {
                FocusRectTransform();
                focusDone = true;
            }

            // With preSpawnDelay 1 and focusDelay 0, the focus happens on entry. The action then
            // finishes on the first update at or after 1 second, in the same update that shows the
            // dialogue.
            if (timer >= focusDelay && timer >= preSpawnDelay) {
                Finish();
            }
        }

        /// <summary>
        /// An empty string or showDialogue turned off hides the Dialogue element instead, so the
        /// same action can close it. The text is looked up under the tutorial/ prefix.
        /// </summary>
        public void DisplayDialogueText() {
            if (showDialogue && !string.IsNullOrEmpty(newString)) {

                DoozyUI.UIManager.ShowUiElement("Dialogue");
                if (isLeftside) {
                    DialogueMenuUI.Instance.ChangeDirection(DialogueMenuUI.SpeakerDirection.Left);
                } else {
                    DialogueMenuUI.Instance.ChangeDirection(DialogueMenuUI.SpeakerDirection.Right);
                }
                DialogueMenuUI.Instance.EnableFullScreenBlocker(enableFullScreenBlocker);
                DialogueMenuUI.Instance.ChangeDialogueTextLocalized("tutorial/" + newString);

            } else {
                DoozyUI.UIManager.HideUiElement("Dialogue");
            }
        }

        public void FocusRectTransform() {
            TutorialManager.Instance.FocusAtRectTransform(focusObject, showFocus);

        }
    }
}
