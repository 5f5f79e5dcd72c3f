/*
 * PlayMaker action that assigns newSprite to uiImage on entry and finishes at once. A null
 * newSprite clears the image's sprite.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("UnityUI")]
	public class ChangeUnityUIImage : FsmStateAction
	{
		[Tooltip("The GameObject that owns the component.")]
        public Image uiImage;

        public Sprite newSprite;


        public override void Reset()
		{
			uiImage = null;
            newSprite = null;
        }
		
		public override void OnEnter()
		{
            uiImage.sprite = newSprite;

            Finish();
		}


	}
}
