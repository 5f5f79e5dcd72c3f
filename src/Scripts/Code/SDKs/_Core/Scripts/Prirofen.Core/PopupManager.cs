/*
 * Keeps a list of open popups loaded from the popups resource folder and treats the last one as
 * the top. Opening or closing a popup moves the shared block overlay and then the top popup to the
 * end of the sibling order, and raises global POPUP_* events. A popup's destroy event removes it
 * from the list through ClosePopup. Escape closes the top popup unless it has back-close turned
 * off, and the POPUP_STACK_POP event raised by the block closes every popup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prirofen.Core
{
	public class PopupManager : MonoBase
	{
		public const string UI_BASE_PATH = "popups";
		public const string UI_BLOCK_PATH = "uiBlock";

		public AnimationCurve popOpen;
		public AnimationCurve popClose;
		public float popTime = .3f;

		/// <summary>
		/// The block is loaded once in Start and shown behind the top popup whenever any popup is
		/// open.
		/// </summary>
		private UiBlock uiBlock;
		private List<PopupBase> popups = new List<PopupBase>();

		public bool IsBlocking { get { return popups.Count > 0; } }

		protected override void Start()
		{
			base.Start();


			// The format string uses only its second argument, so the block loads from
			// core/uiBlock.
			uiBlock = this.LoadRes<UiBlock>(string.Format("core/{1}", UI_BASE_PATH, UI_BLOCK_PATH), true, null);

			AddListener("POPUP_STACK_POP", OnPopupPop);
		}

		void OnPopupPop(EventInfo info)
		{
			Clear();
		}


		void FocusPopup()
		{
			if (popups.Count == 0)
			{
				uiBlock.Hide();
				return;
			}

			uiBlock.Show();

			// The block is moved last first and the popup after it, so the popup draws above the
			// block.
			uiBlock.transform.SetAsLastSibling();

			var pb = popups[popups.Count - 1];
			pb.transform.SetAsLastSibling();

			GlobalEvent.Invoke("POPUP_FOCUS", pb);
		}

		public void Clear()
		{
			// Close only schedules destruction, so the list removal done through OnPopupDestroy
			// happens after this loop ends.
			foreach (var p in popups)
			{
				p.Close();
			}
		}

		public void OpenPopup(string name, params object[] data)
		{
			var res = string.Format("{0}/{1}", UI_BASE_PATH, name);
			var pb = this.LoadRes<PopupBase>(res, true, null);
			pb.OnDestroyObject += OnPopupDestroy;
			pb.OpenPopup(data);
			popups.Add(pb);
			FocusPopup();
			GlobalEvent.Invoke("POPUP_OPEN", popups[popups.Count - 1]);
		}

		void OnPopupDestroy(MonoBase mb)
		{
			var pb = mb as PopupBase;
			ClosePopup(pb);
		}

		public void ClosePopup(PopupBase popup)
		{
			if (popups.Count > 0)
			{
				// If the popup is not in the list, Find returns null and Remove fails, so no focus
				// change or event follows.
				var pb = popups.Find((PopupBase p) =>
				{
					return p == popup;
				});

				if (popups.Remove(pb))
				{
					FocusPopup();
					GlobalEvent.Invoke("POPUP_CLOSE", pb);
				}
			}
			else
			{
				Debug.LogWarning("popup list out of sync");
			}
		}

		public void ClosePopup(string popid)
		{
			// Popup objects are matched by name with the (Clone) suffix appended to the id.
			popid += "(Clone)";

			if (popups.Count > 0)
			{
				var pb = popups.Find((PopupBase p) =>
				{
					return p.name.Equals(popid);
				});

				if (popups.Remove(pb))
				{
					pb.Close();
					FocusPopup();
				}
			}
			else
			{
				Debug.LogWarning("popup list out of sync");
			}
		}

		void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				if (popups.Count > 0)
				{
					var popup = popups[popups.Count - 1];
					if (!popup.StopBackClose)
					{
						popup.Close();
					}
				}
			}
		}
	}
}
