using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prirofen.Gamesparks.Modules.Bulletin;
using I2.Loc;
using LitJson;
using UnityEngine.SocialPlatforms;

namespace Prirofen.Social.Bulletin
{
	/// <summary>
	/// Bulletin text.
	/// Contains Text based on Localization key
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class BulletinText : BulletinDisplayItem
	{
		//for json content
		[System.Serializable]
		private class ContentModel
		{
			public Dictionary<string,string> content { get; set; }
		}

		private Text myText;

		private void Start()
		{
			myText = GetComponent<Text>();
		}

		private void Awake()
		{
			myText = GetComponent<Text>();
		}

		public override void SetItem(DisplayItem item)
		{
			//content is either a json object of language/key values or a plain localization key
			try{
				// Example: content {"en":"Hi"} becomes { "content":{"en":"Hi"} }. A plain key such
				// as title is not valid JSON, so the mapper throws and the catch translates it as
				// a key.
				ContentModel items = JsonMapper.ToObject<ContentModel>( string.Format("{{ \"content\":{0} }}", item.content));

				//looks funny, but success
				if (items.content != null && items.content.Count > 0)
				{
					SetLanguageTranslate(items);
					return;
				}
			}
			catch
			{
				// SetItem can run before Awake, so the Text is fetched here if missing.
				if (myText == null)
				{
					myText = GetComponent<Text>();
				}

				myText.text = LanguageTools.Translate(item.content);
			}
		}

		/// <summary>
		/// Sets the language translate for the display item 
		/// </summary>
		private void SetLanguageTranslate(ContentModel content)
		{
			//locKey overrides all langauges
			if (content.content.ContainsKey("locKey"))
			{
				myText.text = LanguageTools.Translate(content.content["locKey"]);
				return;
			}

			string lang = LocalizationManager.CurrentLanguageCode;


			//if non native text supported, then present it
			if (content.content.ContainsKey(lang))
			{
				myText.text = LanguageTools.Translate(content.content[lang]);
				return;
			}

			//native text is always supplied
			myText.text = LanguageTools.Translate(content.content["en"]);
		}
	}
}
