/*
 * Handles the notifications prompt. Enabling turns local notifications on, runs the game manager's
 * pending try-again callback if one is set, registers for push notifications and hides the popup.
 * Closing only turns local notifications off and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

using GA.Social;

using DoozyUI;

public class EnableNotificationsPopUp : MonoBehaviour {

	public Button enableNotificationsButton;
	public Button closeNotificationPopUp;
	public UIElement element;

	public void onClickedEnableNotificationsButton()
	{
		LocalNotificationManager.IsEnabled = true;

		if(MonoSingleton<GameManager>.Get.tryAgainCallback != null)
			MonoSingleton<GameManager>.Get.tryAgainCallback();
		
		MonoSingleton<PushNotificationManager>.Get.RegisterPushNotification();

		element.Hide(false);
	}

	public void onClickedCloseNotificationPopUpButton()
	{
		LocalNotificationManager.IsEnabled = false;
		element.Hide(false);
	}

}
