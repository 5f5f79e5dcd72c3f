/*
 * Restarts the client by loading the splash login scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GA;

public class PopupRestartClient : MonoBehaviour { 

	void Start ()
	{

	}
	
	public void RestartClient()
	{
		SceneManager.LoadScene("SplashLogin");
	}
}
