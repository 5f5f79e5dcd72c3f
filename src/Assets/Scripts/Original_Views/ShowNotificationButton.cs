/*
 * Shows a DoozyUI notification by prefab name. For two named popups it also posts WINDOW_OPEN with
 * a readable screen name.
 */
using UnityEngine;
using DoozyUI;

public class ShowNotificationButton : MonoBehaviour 
{
	public string doozyPrefabName;
	public bool addToQue;
	public float lifeTime = -1;
	
	// Use this for initialization
	void Start() 
	{
	
	}

	public void OpenNotification()
	{
		DoozyUI.UIManager.ShowNotification(doozyPrefabName, lifeTime,addToQue);

		// Any other prefab name posts nothing.
		switch(doozyPrefabName)
		{
		case "PopupVideoReplay":
			Notification.Post("WINDOW_OPEN", new object[]{"Video Share"});
			break;

		case "PopupGeneralSettings":
			Notification.Post("WINDOW_OPEN", new object[]{"Settings Screen"});
			break;

		default:
			break;
		}
	}
}
