using GA;
using GA.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirofen.Gamesparks.Modules.Bulletin;

namespace GA.Social.Bulletin
{
	/// <summary>
	/// Bulletin popup handler.
	/// Monitors the posts and when it finds one with posType == popup
	/// Opens the PopupCanvas and redirects to Doozymodule to host wPopup window
	/// </summary>
	public class BulletinPopupHandler : MonoBehaviour
	{
		public float delay = 5.0f;
		public float iterateDelay = 3.0f;

		// Use this for initialization
		private void Start()
		{
			Debug.Log("BulletinPopup handler started ");
			// The inspector values are overridden by the global settings before the routine
			// starts.
			delay = GameManager.Get.globalSettings.popupHandler.startDelay;
			iterateDelay = GameManager.Get.globalSettings.popupHandler.iterateDelay;

			ShowPopups();
		}

		private void OnDestroy()
		{
		}

		private void ShowPopups()
		{
			StartCoroutine(PopupRoutine());
		}

		private void ShowPostItem(BulletinPost post)
		{
			Debug.Log("Show Popup Post " + post.postId);
			// The post itself is the window data. BulletinBox.OnOpenEvent casts it back to
			// BulletinPost.
			MonoSingleton<DoozyHelper>.Get.ShowModalWindow(post.prefabName, post);
		}

		private IEnumerator PopupRoutine()
		{
			Debug.Log("Popup showing courtine started ");

			//wait on startup
			yield return new WaitForSeconds(delay);

			// Runs until this object is destroyed or deactivated, since the coroutine belongs to
			// this MonoBehaviour.
			while (true)
			{

				// only open a new popup while no window is open
				if (MonoSingleton<UIDoozyBlockerController>.Get.openedList.Count < 1)
				{
					foreach (BulletinPost post in BulletinModule.Posts)
					{
						//open first popup
						if (post.postType == PostTypes.Popup && !post.hide)
						{
							ShowPostItem(post);
							break;
						}
					}
				}

				yield return new WaitForSeconds(iterateDelay);
			}
		}

		//no need to rebuild here
		private void BoardUpdate()
		{
			Debug.LogFormat("Boardupdate callback executed");
		}
	}
}
