/*
 * Shows the player's current prestige rank name for prestigeTypeCode, optionally passed through I2
 * localization. Start sets the text at once and also schedules a deferred refresh. The text is
 * refreshed one frame after any prestige, currency or language change event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;

public class DivisionRank : MonoBase
{
    public Text divisionNameText;
    public bool translate;
    public string prestigeTypeCode = "free_for_all";

    protected override void Start()
    {
        AddListener("PRESTIGE_CHANGE", TextUpdate);
        AddListener("CURRENCY_CHANGE", TextUpdate);
        AddListener("SETTINGS_LANGUAGE_CHANGE", TextUpdate);

        TextInstantUpdate();

        TextUpdate(null);
    }

    string GetName()
    {
        string data = GA.PlayerCloud.GetPrestigeCurrentRankName(prestigeTypeCode);

        if (translate)
        {
            data = ScriptLocalization.Get(data);
        }

        return data;
    }

    private void TextInstantUpdate()
    {
        divisionNameText.text = GetName();
    }

    private void TextUpdate(EventInfo info)
    {
        StartCoroutine(AnimUpdate());
    }

    private IEnumerator AnimUpdate()
    {
        // The name is read on the frame after the event fired.
        yield return null;
        divisionNameText.text = GetName();
    }
}
