/*
 * Returns to the "MainMenu" scene when OnClose is invoked; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisconnectNotification : MonoBehaviour 
{

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnClose()
	{
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
	}
}
