/*
 * Opens the URL stored in ApiKeyLibrary under updateurl_and when UpdateButton is called.
 */
using UnityEngine;

public class UpdateClientButton : MonoBehaviour 
{
	private string link= string.Empty;
	// Use this for initialization
	void Start () 
	{
	}
	
	public void UpdateButton()
	{
		link = MonoSingleton<ApiKeyLibrary>.Get.GetKey("updateurl_and");
		Debug.Log("Opening URL " + link);
		Application.OpenURL(link);
	}
}
