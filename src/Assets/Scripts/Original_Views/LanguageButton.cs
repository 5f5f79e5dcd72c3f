/*
 * Selects a language by code and marks the chosen button: every LanguageButton's SpriteSwap goes
 * to index 0, then this one's goes to 1.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Button), typeof(SpriteSwap))]
public class LanguageButton : MonoBehaviour
{
	public string langCode;

	void Start()
	{
		if(langCode == I2.Loc.LocalizationManager.CurrentLanguageCode)
		{
			SetActive();
		}
	}

	public void SetLanguage()
	{
		LanguageSettings.SetLanguageByCode(langCode);
		SetActive();
		// Listeners receive the new language code as the single argument.
		Notification.Post("SETTINGS_LANGUAGE_CHANGE", new object[]{langCode});
	}

	public void SetActive()
	{
		LanguageButton[] buttons = FindObjectsOfType<LanguageButton>();

		foreach (var item in buttons) 
		{
			item.GetComponent<SpriteSwap>().Set(0);
		}

		GetComponent<SpriteSwap>().Set(1);
	}
}
