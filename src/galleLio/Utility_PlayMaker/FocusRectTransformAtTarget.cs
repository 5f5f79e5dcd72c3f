/*
 * PlayMaker action that passes target and the showFocus flag to TutorialManager's focus highlight,
 * then finishes in the same frame. Reset defaults showFocus to true.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("GA")]
    [Tooltip("Highlight an object on scene.")]
    public class FocusRectTransform : FsmStateAction {
        [RequiredField]
        [Tooltip("Focus on a Rect Transform")]
        public RectTransform target;

        public bool showFocus = true;

        public override void Reset() {
            target = null;
            showFocus = true;
        }

        public override void OnEnter() {
            TutorialManager.Instance.FocusAtRectTransform(target, showFocus);
            Finish();
        }
    }
}
