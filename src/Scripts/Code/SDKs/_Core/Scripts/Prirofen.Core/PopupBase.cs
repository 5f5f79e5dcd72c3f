/*
 * Base for popups that tracks an Opening, Open or Closing state. OpenPopup sets Opening and stores
 * the passed parameters, and a coroutine marks the popup Open one frame later, so IsReady is false
 * on the opening frame. Close destroys the object only while it is active and enabled.
 */
using System.Collections;
using UnityEngine;

namespace Prirofen.Core
{
	public class PopupBase : MonoBase
	{
		public enum PopState
		{
			Opening,
			Open,
			Closing
		}

		[SerializeField]
		private bool stopBackClose = false;
		public PopState State { get; private set; }

		private Vector3 startScale;
		protected object[] paramData;

		public bool StopBackClose
		{
			get
			{
				return stopBackClose;
			}
			set
			{
				stopBackClose = value;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			startScale = transform.localScale;
		}

		public bool IsReady()
		{
			return State == PopState.Open;
		}

		public virtual void OpenPopup(params object[] data)
		{
			State = PopState.Opening;
			StartCoroutine(OpenUi());

			paramData = data;
		}

		/// <summary>
		/// Scales from the scale captured in Awake by the curve's value. With reverse set, the
		/// curve is sampled from 1 down to 0. Because elapsed can overshoot time, the last sample
		/// can fall just past the end of the curve.
		/// </summary>
		IEnumerator AnimUi(AnimationCurve anim, bool reverse, float time)
		{
			var elapsed = 0f;
			while (elapsed < time)
			{
				elapsed += Time.unscaledDeltaTime;
				var l = elapsed / time;
				l = reverse ? (1f - l) : l;
				var scale = anim.Evaluate(l);
				transform.localScale = startScale * scale;
				yield return null;
			}
		}

		IEnumerator OpenUi()
		{
			yield return null;
			State = PopState.Open;
		}

		IEnumerator CloseUi()
		{
			yield return null;
			Destroy(gameObject);
		}

		public virtual void Close()
		{
			if (isActiveAndEnabled)
			{
				Destroy(gameObject);
			}
		}
	}
}
