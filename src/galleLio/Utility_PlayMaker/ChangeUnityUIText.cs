/*
 * PlayMaker action that sets a UI Text on entry and then finishes. When localized is on, newString
 * is a key looked up with I2 Localization under the tutorial/ prefix, so intro reads
 * tutorial/intro. Otherwise the string is used as it is.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("UnityUI")]
    [Tooltip("Changes Unity UI's text.")]
    public class ChangeUnityUIText : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject that owns the component.")]
        public Text uiText;

        public bool localized = false;

        public string newString;


        public override void Reset()
		{
			uiText = null;
			newString = string.Empty;
            localized = false;
        }
		
		public override void OnEnter()
		{
            if (localized) {
                uiText.text = I2.Loc.ScriptLocalization.Get("tutorial/" + newString);
            } else {
                uiText.text = newString;
            }

            Finish();
		}


	}
}
