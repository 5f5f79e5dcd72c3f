/*
 * Runs the game manager's try-again callback when the manager exists and the callback is set.
 */
using UnityEngine;

public class PopupTryAgainCallback : MonoBehaviour {
	
	public void TryAgain() {
		if (MonoSingleton<GameManager>.Get != null
			&& MonoSingleton<GameManager>.Get.tryAgainCallback != null) {
			MonoSingleton<GameManager>.Get.tryAgainCallback ();	
		}
	}
}
