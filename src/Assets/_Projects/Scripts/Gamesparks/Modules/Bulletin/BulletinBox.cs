using GA.UI;
using GameSparks.Api.Requests;
using System;
using System.Collections.Generic;
using UnityEngine;
using Prirofen.Gamesparks.Modules.Bulletin;

namespace Prirofen.Social.Bulletin
{
	/// <summary>
	/// Bulletin box. Group of Display Items that are placed into the Bulletin box group.
	/// 
	/// Has the ability to produce interaction based on a button pressed from a gamesparks
	/// message where the buttonId.
	/// 
	/// Has the ability to proce a responsive action from GamesparksServer based on an
	/// interation with the members display items
	/// </summary>
	public class BulletinBox : MonoBehaviour
	{
		/// <summary>
		/// Links a uiId in the post to the component that renders it. The links are filled in the
		/// inspector.
		/// </summary>
		[Serializable]
		private class DisplayItemReference
		{
			public string itemId;
			public BulletinDisplayItem displayItem;
		}

		/// <summary>
		/// Parsed by JsonUtility from an "openpopup" action's content. The content field stays a
		/// raw string and is passed on unparsed.
		/// </summary>
		[Serializable]
		private class PopupContentModel
		{
			//authored prefab name of popup window. Baseically category of popup
			public string prefabName;

			//string serialization of a json bulletin package for the popup window.
			public string content; //BulletinPackage
		}

		public GA.UI.PopupObserver popupObserver;

		//generic item that is self contained and is responsible for displaying its part
		//each component reports interactions back to the box where clicks and processed and 
		//messages are sent from their
		[SerializeField]
		private List<DisplayItemReference> displayItemLinks;

		//storage for the post send from the server. Contains all the startup information
		//for the display item components
		private BulletinPost myPost;

		//use popupobserver to setup the window and trigger animations on the button press
		private void Start()
		{
			// If no observer is assigned, a child one is used. With neither, the box is only
			// filled through Init.
			if (popupObserver == null)
			{
				popupObserver = GetComponentInChildren<PopupObserver>();
			}

			if (popupObserver != null)
			{
				popupObserver.onOpenEvent += OnOpenEvent;
			}
		}

		//process the post. Display the contents and return a result when button is pressed
		private void OnOpenEvent(object obj)
		{
			// The open-event payload must be a BulletinPost. Any other type throws on this cast.
			myPost = (BulletinPost)obj;
			ProcessDisplayItems();
		}

		//process the post. Display the contents and return a result when button is pressed
		public void Init(BulletinPost post)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}

			myPost = post;
			ProcessDisplayItems();
		}

		//display setup based from the post recipie of items
		private void ProcessDisplayItems()
		{
			foreach (DisplayItem item in myPost.displayItems)
			{
				// Post items with no matching link are skipped. If several links share an itemId,
				// List.Find returns only the first.
				DisplayItemReference reference = displayItemLinks.Find(x => x.itemId.Equals(item.uiId));

				if (reference != null)
				{
					reference.displayItem.SetItem(item);
				}
			}
		}

		//a button has been pressed. Find out the relative string and all the actions and send
		//the message 
		public void ButtonClicked(string button)
		{
			// Every action bound to this button runs, in post order. Action strings not listed
			// below go to the server through NetAction.
			List<PostAction> actionItems = myPost.actions.FindAll(x => x.buttonId.Equals(button));

			foreach (PostAction item in actionItems)
			{
				switch(item.action)
				{
					//do nothing
				case "nothing":
					break;

					//record player acknowledgement before hiding
				case "confirm":
					NetAction(item);
					myPost.hide = true;
					break;
				case "openpopup":
					OpenPopup(item);
					break;
				case "changescreen":
					DoozyUI.UIManager.SendGameEvent(item.content);
					break;
				case "claimreward":
					NetAction(item);
					myPost.hide = true;
					Notification.Post("currency_flow", 0);
					break;
				case "url":
					Application.OpenURL(item.content);
					break;
				case "animation":
					Animation(item);
					break;
				case "delete":
					BulletinModule.Posts.Remove(myPost);
					myPost.hide = true;
					NetAction(item);
					break;
				default:
					NetAction(item);
	                break;
				}
			}
		}

		//change animation
		private void Animation(PostAction action)
		{
		}

		//net action
		private void NetAction(PostAction action)
		{
            // Marked durable so the GameSparks SDK keeps the request for resending if it cannot go
            // out at once.
            new LogEventRequest_bulletin_actionhandler().SetDurable(true)
				.Set_post_id(myPost.postId)
				.Set_button_id(action.buttonId)
				.Set_action(action.action).Send((response) => {

				// The post leaves the local list only when the server responds, whatever the
				// response holds.
				BulletinModule.Posts.Remove(myPost);
			});
		}

		//open a vanilla popup
		private void OpenPopup(PostAction action)
		{
			// action.content must be a JSON object with prefabName and content fields.
			PopupContentModel popup = JsonUtility.FromJson<PopupContentModel>(action.content);
			MonoSingleton<DoozyHelper>.Get.ShowModalWindow(popup.prefabName, popup.content);
		}
	}
}
