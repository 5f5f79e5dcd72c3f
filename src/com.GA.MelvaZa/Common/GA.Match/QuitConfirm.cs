/*
 * Quit confirmation popup for Android. Resume hides it, and quit sends the app to the background
 * through the current activity instead of exiting. When the app resumes after such a quit, it
 * reloads the main menu scene.
 */
using UnityEngine;  
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class QuitConfirm : MonoBehaviour
{
	public Button resumeButton;
	public Button quitButton;

	public DoozyUI.UIElement element;

    bool exitedOnBackButton = false;

	public void onClickedResumeButton() {
		if (element != null) {
			element.Hide (false);
		}
	}

	public void onClickedQuitButton()
	{
        CustomApplicationQuit();
	}

    void CustomApplicationQuit()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The flag is set before the task moves to the background, so the later resume in
            // OnApplicationPause knows the pause came from quitting.
            exitedOnBackButton = true;
            jo.Call<bool>("moveTaskToBack", true);
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
        }
        else
        {
            if (exitedOnBackButton == true)
            {
                // The flag is cleared so an ordinary pause and resume afterwards does not reload
                // the menu.
                exitedOnBackButton = false;
                SceneManager.LoadScene("Scene/MainMenu");
            }
        }
    }
}
