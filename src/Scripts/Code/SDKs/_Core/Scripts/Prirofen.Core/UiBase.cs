/*
 * Base for screens opened by UiManager. backBlock and backIgnore steer its back history, Open
 * receives the opening parameters, and Close destroys the object.
 */
using UnityEngine;

namespace Prirofen.Core
{
	public class UiBase : MonoBase
	{
		public RectTransform Rect { get; private set; }

		public bool backBlock = false;
		public bool backIgnore = false;

		public void SetRectZero()
		{
			// Zero offsets make the rect fill its anchors exactly.
			Rect.offsetMin = Vector2.zero;
			Rect.offsetMax = Vector2.zero;
		}

		protected override void Awake()
		{
			base.Awake();
			Rect = GetComponent<RectTransform>();
		}

		public virtual void Open(params object[] data)
		{
		}

		public virtual void Close()
		{
			Destroy(gameObject);
		}
	}
}
