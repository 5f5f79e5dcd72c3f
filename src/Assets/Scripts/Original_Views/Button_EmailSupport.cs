/*
 * Opens a mailto link after delay seconds. The subject is formatted with the player ID, and both
 * subject and body are URL-escaped. When useApiKey is set, the address, subject and body are first
 * looked up as keys in ApiKeyLibrary.
 */
using UnityEngine;
using System.Collections;

public class EmailButton : MonoBehaviour 
{
	/// <summary>
	/// Returns the localized text for the term, or the term itself when the lookup gives null or
	/// empty.
	/// </summary>
	string CheckLocalize(string txt){
		if(!string.IsNullOrEmpty(I2.Loc.ScriptLocalization.Get(txt))){
			return I2.Loc.ScriptLocalization.Get(txt);
		}
		return txt;
	}

	public string hyperLink;
	public string subject;
	public string body;
	public bool useApiKey;
	public float delay = 0.1f;

	void Start(){
	}

	public void GotoLink()
	{
		StartCoroutine(GotoLinkDelay());
	}

	public IEnumerator GotoLinkDelay()
	{
		yield return new WaitForSeconds(delay);

		string linkURL = hyperLink;
		string subjectURL = "{0}";
		string bodyURL = MyEscapeURL(body);

		string playerID = GA.PlayerCloud.GetPlayerID();

		// subject is a format string whose {0} receives the player ID.
		subjectURL = MyEscapeURL(string.Format(subject, playerID));

		if(useApiKey)
		{
			linkURL = MonoSingleton<ApiKeyLibrary>.Get.GetKey(hyperLink);
			subjectURL = string.Format(MonoSingleton<ApiKeyLibrary>.Get.GetKey(subject), playerID);
			subjectURL = MyEscapeURL(subjectURL);
			Debug.LogFormat("Subject string {0}, return {1}", CheckLocalize(subject), subjectURL);
			bodyURL = MyEscapeURL(MonoSingleton<ApiKeyLibrary>.Get.GetKey(body));
		}

		Debug.LogFormat("Player ID " + playerID);
		subject = string.Format(subject, playerID);

		string url = "mailto:" + linkURL + "?subject=" + subjectURL + "&body=" + bodyURL;
		Debug.Log("emailing to " + url);
		Application.OpenURL (url);
	}

	string MyEscapeURL (string url)
	{
		// mailto URLs read a plus sign literally, so the plus signs EscapeURL produces for spaces
		// are rewritten as %20.
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
