/*
 * Base behaviour for battle buttons. It wraps a Unity Button, using the one on the same object
 * when none is assigned, and gives subclasses show, hide, lock and unlock calls, a click hook and
 * a helper that opens the matchmaking background popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

namespace GA {
	public class BattleButtonBase : MonoBehaviour
	{
		[SerializeField]
		protected Button button;

		protected virtual void Awake()
		{
			if(button == null)
				button = GetComponent<Button>();
		}

		protected virtual void Start()
		{
		}	

		public virtual void Show() {
			button.gameObject.SetActive (true);
		}

		public virtual void Hide() {
			button.gameObject.SetActive (false);
		}

		/// <summary>
		/// Interactability changes only while the button's own object is active, so a hidden button
		/// keeps whatever state it had.
		/// </summary>
		public virtual void Activate() {
			if (button.gameObject.activeSelf)
				button.interactable = true;		
		}

		public virtual void Deactivate() {
			if (button.gameObject.activeSelf)
				button.interactable = false;		
		}

		public virtual void OnClicked() {			
		}

		protected void OpenMatchmakingProgressUI() {			
			UIManager.ShowUiElement ("Popup/BackgroundMatchmaking");
		}
	}
}
