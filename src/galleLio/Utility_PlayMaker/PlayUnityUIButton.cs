/*
 * PlayMaker action that sets a Button's interactable flag to activate and finishes at once. Reset
 * defaults activate to true, so a fresh action enables the button.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions {

    [ActionCategory ("UnityUI")]
    public class ActivateUnityUIButton : FsmStateAction {
        [RequiredField]
        [Tooltip ("The GameObject that owns the component.")]
        public Button uiButton;

        public bool activate;

        public override void Reset () {
            this.uiButton = null;
            this.activate = true;
        }

        public override void OnEnter () {
            this.uiButton.interactable = this.activate;
            Finish ();
        }

    }
}
