/*
 * Shows and hides the disconnect popup by its Doozy name. The button handler only hides it, and
 * OnClose returns to the main menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DoozyUI;

public class ConnectionPopupClose : MonoBehaviour
{

	public Button closePopUpButton;

	public void Open()
	{
		UIManager.ShowUiElement ("Popup/DisconnectClose");
	}

	public void Close()
	{
		UIManager.HideUiElement ("Popup/DisconnectClose");
	}		

	public void onClickedClosePopUpButton()
	{
		UIManager.HideUiElement ("Popup/DisconnectClose");
	}

	public void OnClose(){

		SceneManager.LoadScene("MainMenu");
	}
}
