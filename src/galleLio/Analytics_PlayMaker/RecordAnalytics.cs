/*
 * PlayMaker action that posts a TUTORIAL_STEP notification with analyticsKey and the tutorial's
 * elapsed time, then finishes at once. If hasAdditionalRequirements is set, it posts only when
 * AnalyticsRepeated returns false for the key.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("GA")]
    [Tooltip("Record Tutorial Step into Analytics")]
    public class RecordAnalytics : FsmStateAction {
        [RequiredField]
        [Tooltip("The Analytics ID Key")]
        public string analyticsKey;

        [RequiredField]
        public bool hasAdditionalRequirements;

        public override void Reset() {
            analyticsKey = string.Empty;
        }

        public override void OnEnter() {
            if (!hasAdditionalRequirements || !TutorialManager.Instance.AnalyticsRepeated(analyticsKey)) {
                Notification.Post("TUTORIAL_STEP", analyticsKey, TutorialManager.Instance.tutorialTimeElapsed);
            }
            Finish();
        }
    }
}
