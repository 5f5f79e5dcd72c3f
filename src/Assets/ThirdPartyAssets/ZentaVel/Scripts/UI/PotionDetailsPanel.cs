/*
 * Fills a potion detail view with a localized name, a description formatted with the potion's
 * duration, and an item count. Awake builds a table that maps '<potionId>_name' and
 * '<potionId>_desc' keys to term names under 'items/'. SetText looks those terms up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;

public class PotionDetailsPanel : MonoBehaviour {

    public Text potionBody;

    public Text potionName;

    public Text num;

    public Dictionary<string, string> potionKeys;

    void Awake()
    {
        potionKeys = new Dictionary<string, string>();

        potionKeys.Add("speed_potion_name", "movespeedup_name");
        potionKeys.Add("speed_potion_desc", "movespeedup_description");
        potionKeys.Add("reset_potion_name", "resetcooldown_name");
        potionKeys.Add("reset_potion_desc", "resetcooldown_description");
        potionKeys.Add("teleport_potion_name", "teleport_name");
        potionKeys.Add("teleport_potion_desc", "teleport_description");
        potionKeys.Add("health_regen_potion_name", "heal_name");
        potionKeys.Add("health_regen_potion_desc", "heal_description");
        potionKeys.Add("damage_potion_name", "bonusdamage_name");
        potionKeys.Add("damage_potion_desc", "bonusdamage_description");
        potionKeys.Add("invulnerability_potion_name", "invulnerability_name");
        potionKeys.Add("invulnerability_potion_desc", "invulnerability_description");
    }

    /// <summary>
    /// For example, potionId 'speed_potion' with 3 items and duration 5 gives the
    /// 'items/movespeedup_description' text with 5 in place of {0}, the 'items/movespeedup_name'
    /// text, and '3'. An id missing from the table throws KeyNotFoundException. A null id, or a
    /// call made before Awake, shows the default texts and an empty count.
    /// </summary>
    public void SetText(string potionId, int numItems, float duration)
    {
        if (potionId != null && potionKeys != null)
        {
            potionBody.text = string.Format(I2.Loc.ScriptLocalization.Get("items/" + potionKeys[potionId + "_desc"]), duration);
            potionName.text = I2.Loc.ScriptLocalization.Get("items/" + potionKeys[potionId + "_name"]);
            num.text = numItems.ToString();
        }
        else
        {
            potionBody.text = I2.Loc.ScriptLocalization.Get("items/default_description");
            potionName.text = I2.Loc.ScriptLocalization.Get("items/default_name");
            num.text = string.Empty;
        }
    }

}
