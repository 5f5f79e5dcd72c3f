/*
 * Full-screen image behind popups. It fades between its configured color and transparent white
 * over 0.2 seconds of unscaled time, so the fades run even while time is paused. Show and Hide
 * stop any running fade first. They fade only when starting from the opposite state and otherwise
 * snap to the end state. A click on the block raises POPUP_STACK_POP.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Prirofen.Core
{
	[RequireComponent(typeof(UnityEngine.UI.Image))]
	public class UiBlock : MonoBase
	{
		const float ANIM_TIME = 0.2f;

		Image img;
		Color c1, c2;
		protected override void Awake()
		{
			base.Awake();
			img = GetComponent<Image>();
			// The color set on the Image is kept as the shown color before the image is disabled.
			c1 = img.color;
			c2 = new Color(1f, 1f, 1f, 0f);
			img.enabled = false;
		}

		IEnumerator ShowAnim()
		{
			img.enabled = true;
			img.color = c2;

			var elapsed = 0f;
			while (elapsed < ANIM_TIME)
			{
				// The blend factor runs from 0 up to just under 1, and ForceShow after the loop
				// sets the exact final color.
				img.color = Color.Lerp(c2, c1, elapsed / ANIM_TIME);

				elapsed += Time.unscaledDeltaTime;
				yield return null;
			}
			ForceShow();
		}

		IEnumerator HideAnim()
		{
			var elapsed = 0f;
			while (elapsed < ANIM_TIME)
			{
				img.color = Color.Lerp(c1, c2, elapsed / ANIM_TIME);

				elapsed += Time.unscaledDeltaTime;
				yield return null;
			}
			ForceHide();
		}

		public void ForceShow()
		{
			img.enabled = true;
			img.color = c1;
		}

		public void ForceHide()
		{
			img.enabled = false;
		}

		public void Show()
		{
			StopAllCoroutines();

			if (!img.enabled)
			{
				StartCoroutine(ShowAnim());
			}
			else
			{
				ForceShow();
			}
		}

		public void Hide()
		{
			// Stopping a running show fade mid-way leaves the image enabled, so the fade out
			// starts from the current partial color.
			StopAllCoroutines();
			if (img.enabled)
			{
				StartCoroutine(HideAnim());
			}
			else
			{
				ForceHide();
			}
		}

		public void OnClick()
		{
			GlobalEvent.Invoke("POPUP_STACK_POP");
		}
	}
}
