/*
 * Opens hyperLink after delay seconds. With useApiKeyLib set, andPrefix and andSuffix are wrapped
 * around it and the result is looked up in ApiKeyLibrary, falling back to hyperLink when the
 * lookup is empty.
 */
using UnityEngine;
using System.Collections;

public class HyperlinkButton : MonoBehaviour 
{
	public string hyperLink;
	public string iosPrefix;
	public string iosSuffix;
	public string andPrefix;
	public string andSuffix;
	public bool useApiKeyLib;
	public float delay = 0.1f;

	void Start(){
	}

	public void GoToLink()
	{
		StartCoroutine(GotoLinkDelay());
	}
	IEnumerator GotoLinkDelay()
	{
		yield return new WaitForSeconds(delay);

		string url = hyperLink;

		if(useApiKeyLib)
		{
			url = andPrefix + url + andSuffix;
			url = MonoSingleton<ApiKeyLibrary>.Get.GetKey(url);
			Debug.LogFormat ("api key hyperlink check ref[{0}] found[{1}] ", hyperLink, url);
			if(string.IsNullOrEmpty(url))
				url = hyperLink;
		}
		Debug.Log("opening url " + url);
		Application.OpenURL(url);
	}
}
