/*
 * Beast tooltip popup. On open it accepts either a JSON string or a TooltipBundle and builds
 * translation keys from the mount and category for the body, title and category texts.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using I2.Loc;
using GA.UI;

public class PopupTooltip : MonoBase
{
	public Text Title;
	public Text Body;
	public Text Category;

	public PopupObserver popup;

    /// <summary>
    /// Serializable with public fields so JsonUtility can fill mount and category from JSON keys of
    /// the same names.
    /// </summary>
    [Serializable]
    public class TooltipBundle
    {
        [SerializeField]
        public string mount;
        [SerializeField]
        public string category;

        public TooltipBundle(string mount, string category)
        {
            this.mount = mount;
            this.category = category;
        }
    }

    protected override void Start()
	{
		popup.onOpenEvent = OnOpenEvent;
		base.Start();
	}

	private void OnOpenEvent(object obj)
	{
        TooltipBundle data = null;

        // A failed parse logs an error and hides the popup instead of filling the texts.
        try
        {
            if (obj is string)
            {
                data = JsonUtility.FromJson<TooltipBundle>((string)obj);
            }
            else if (obj is TooltipBundle)
            {
                data = (TooltipBundle)obj;
            }
        }
        catch
        {
            Debug.LogError("PopupChestUnlock: UnlockBundle failed ");
            popup.element.Hide(false);
            return;
        }


        // With mount "m" and category "c", the keys are "beasts/m_c" for the body,
        // "beasts/m_c_name" for the title and "beasts/ui_collection_c_ability" for the category.
        Body.text = LanguageTools.Translate("beasts/" + data.mount + "_" + data.category, true);

        Debug.Log("searching: beasts/" + data.mount + "_" + data.category + "_name");
        Title.text = LanguageTools.Translate("beasts/" + data.mount + "_" + data.category + "_name", true);

        Debug.Log("searching: beasts/" + data.category);
        Category.text = LanguageTools.Translate("beasts/ui_collection_" + data.category + "_ability", true);
    }
}
