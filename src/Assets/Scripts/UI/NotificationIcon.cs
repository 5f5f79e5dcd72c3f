/*
 * Shows or hides a notification image and object depending on whether any configured category and
 * value pair has a NewTagger tag. The check runs once at start and again whenever one of
 * listeningEvents fires through MonoBase's listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GA.UI
{
	public class NotificationIcon : MonoBase
	{
		[System.Serializable]
		struct NewTagCheck
		{
			[SerializeField]
			public string category;

			[SerializeField]
			public string value;
		}

		[SerializeField]
		private Image notificationImage;

		[SerializeField]
		private Text notificationText;

		[SerializeField]
		private GameObject notificationObject;

		[SerializeField]
		private List<string> listeningEvents;


		[SerializeField]
		private List<NewTagCheck> newTaggerList;

		void Start()
		{
			foreach (var item in listeningEvents) 
			{
				AddListener(item, NotificationListener);
			}
			
			NotificationCheck();
		}
				
		void NotificationListener(EventInfo info)
		{
			bool result = false;
			
			NotificationCheck();
		}

		/// <summary>
		/// Each display reference may be left unassigned; a missing one is simply skipped.
		/// </summary>
		private void ShowImageTag(bool show)
		{
			if(notificationImage != null)
			{
				notificationImage.enabled = show;
			}
		}

		private void ShowObjectTag(bool show)
		{
			if(notificationObject != null)
			{
				notificationObject.SetActive(show);
			}
		}

		private void NotificationCheck()
		{
			bool show = false;

			// show is true only if at least one pair is tagged, so an empty list hides both
			// displays.
			if(NewTaggerCheck()) show = true;

			ShowImageTag(show);
			ShowObjectTag(show);
		}

		private bool NewTaggerCheck()
		{
			bool result = false;
			foreach (var item in newTaggerList) 
			{
				// Stops at the first tagged pair, since one is enough to show the tag.
				if(NewTagger.HasTag(item.category, item.value))
				{
					result = true;
					break;
				}
			}
			return result;
		}
	}	
}
