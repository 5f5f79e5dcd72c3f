/*
 * At start, replaces the Text's authored content with its localized entry, looked up under
 * category/original-text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeTextOnAppearance : MonoBehaviour
{
	public Text targetText;
	public string category;

    void Start()
    {
		targetText.text = I2.Loc.ScriptLocalization.Get(category +"/"+ targetText.text);
    }
}
