/*
 * At start, writes a version label to text: the app version, the server version, p or L for a
 * preview build, and one letter for the dev mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerModeSettingsScreen : MonoBehaviour {

	public Text text;
	public ProductionInfo prodInfo;
	// Use this for initialization
	void Start () 
	{
		string val = string.Empty;
		switch (prodInfo.devMode)
		{
		case ProductionInfo.DevMode.Development:
			val = "d";
			break;
		case ProductionInfo.DevMode.Beta:
			val = "b";
			break;
		case ProductionInfo.DevMode.Release:
			val = "R";
			break;	
		}

		// A dev mode other than the three listed leaves the final letter empty.
		text.text = string.Format("v{0}:{1}:{2}{3}", Application.version, GameManager.Get.serverVersion, GameSparksSettings.PreviewBuild? "p":"L", val);

		string key = MonoSingleton<ApiKeyLibrary>.Get.GetKey("remove_version");
	}
}
