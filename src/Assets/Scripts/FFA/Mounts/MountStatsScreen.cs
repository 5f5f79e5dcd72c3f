/*
 * Drives one mount's stats panel: its name and ability texts, an upgrade button with its gold
 * cost, and a grid of stat rows cloned from a prefab. fillLocalizedText works out the level
 * progress fraction from PlayerCloud and MetaCloud and fills the labels. populateStatsGrid matches
 * each entry of mountRes.mountInfoList against the mount, active skill or passive skill data,
 * formats the value, and records upgradeable stats in upgradeStats. onClickUpgradeMount sends a
 * GameSparks level-up event; on success it stores the new cloud data, posts notifications and
 * reruns both methods. fillLocalizedText has to run first so that mountObj is set when the dragon
 * damage is scaled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using DarkTonic.MasterAudio;
using I2.Loc;
using MiniJSON;

using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Core;
using DoozyUI;
using GA;

public class MountStatsScreen : MonoBehaviour
{

    public MountPopUp MountPopUp;
    public Button closeStatsPanel;
    public Button upgradeMount;
    public MountUpgrade MountUpgradeScreen;
    public Text mountName;
    public Text mountDescription;
    public Text passiveTitle;
    public Text passiveDescription;
    public Text activeTitle;
    public Text activeDescription;
    public Text RarityWord;
    public Text UpgradeText;
    public Text UpgradeAmount;
    public GameObject UpgradeGreyOut;

    public List<GameObject> entries = new List<GameObject>();

    /// <summary>
    /// When true, fillLocalizedText does not read the player's mount item, keeps the grey overlay
    /// on and shows ? as the cost.
    /// </summary>
    public bool unowned = false;
    /// <summary>
    /// Must be a GA.Db.MountType member name, because it is parsed with Enum.Parse; lowercased it
    /// builds keys, so Dragon gives beasts/dragon_name.
    /// </summary>
    public string mount;
    public MountInfoResource mountRes;
    /// <summary>
    /// Rebuilt by each populateStatsGrid call; maps each upgradeable stat to its rounded value, and
    /// is posted to the upgrade screen after a level-up.
    /// </summary>
    Dictionary<MountInfoResource.Item, int> upgradeStats;
    Dictionary<string, object> mountDict;
    public GameObject StatsBoxPrefab;
    public GridLayoutGroup StatsGrid;
    /// <summary>
    /// Progress toward the next level; a value of 1 or more enables the upgrade. It stays 0 for
    /// unowned mounts and is not recomputed at the top level.
    /// </summary>
    private float mountLvlFraction = 0;
    private MountItem mountObj;


    // Use this for initialization
    void Start()
    {

    }

 
    public void populateStatsGrid()
    {

        // The template is activated while clones are made, because Instantiate copies its active
        // state, and it is deactivated at the end so the template itself stays hidden.
        if(StatsBoxPrefab.activeSelf == false)
        {
            StatsBoxPrefab.SetActive(true);
        }
        
        upgradeStats = new Dictionary<MountInfoResource.Item, int>();
        MountLevelData mountLevelData = PlayerCloud.getMountLevelData(this.mount);
       
        Debug.Log("grid stat count is " + entries.Count);
        //clear grid
        for (int i = 0; i < entries.Count; i++)
        {
            Destroy(entries[i]);
        }
        entries.Clear();
        
        
        //check if resource was loaded
        if (mountRes == null)
        {
            Debug.Log("mountRes was null");
            return;
        }
        // The level data makes a round trip through JsonUtility and MiniJSON to become a
        // string-keyed dictionary, so stat names from mountRes can be looked up directly.
        mountDict = Json.Deserialize(JsonUtility.ToJson(mountLevelData)) as Dictionary<string,object>;
        
        //check if GameSparks info was loaded
        if (mountDict == null)
        {
            Debug.Log("mountDict is null");
            return;
        }
        
        
        foreach (MountInfoResource.Item temp in this.mountRes.mountInfoList)
        {
            string value = "n/a";
            int numValue = 0;
            // Requires skills to hold at least two entries, with the active skill at index 0 and
            // the passive skill at index 1.
            List<object> mountobjects = mountDict["skills"] as List<object>;
            object sk1 = mountobjects[0];
            object sk2 = mountobjects[1];
            Dictionary<string, object> activeSkill = sk1 as Dictionary<string, object>;
            Dictionary<string, object> passiveSkill = sk2 as Dictionary<string, object>;




            //check if stat belongs in the mount or ability skill jsons and set accordingly
            if (mountDict.ContainsKey(temp.name) & (temp.type == "mount"))
            {
                Debug.Log("was mount");
                value = mountDict[temp.name].ToString();

            }
            else if (activeSkill.ContainsKey(temp.name) & (temp.type == "active"))
            {
                Debug.Log("was active");
                value = activeSkill[temp.name].ToString();
                if (temp.name.Equals("ability_range"))
                {
                    // ability_range is never shown; continue skips it before any row or upgrade
                    // entry is made.
                    continue;
                }

                if ((mount.Equals(GA.Db.MountType.Dragon.ToString()) | mount.Equals(GA.Db.MountType.Unicorn.ToString())) && temp.name.Equals("effect_duration"))
                {
                    value = "n/a";
                }
                if ((mount.Equals(GA.Db.MountType.Dragon.ToString()) && temp.name.Equals("damage")))
                {
                    // -1 marks the dragon's active damage so that the block further down replaces
                    // it with a scaled per-second value.
                    value = "-1";
                }
                if (activeSkill["name"].Equals("GainLifeSteal") && temp.name.Equals("damage"))
                {
                    value = "n/a";
                }

                if (activeSkill["name"].Equals("Pounce") && temp.name.Equals("cool_down"))
                {
                    // Pounce shows its cooldown plus its effect duration: 8 and 2 give 10. Both
                    // values must be stored as strings for these casts.
                    value = (double.Parse((string)activeSkill[temp.name]) + double.Parse((string)activeSkill["effect_duration"])).ToString();
                }
            }
            else if (passiveSkill["type"].ToString() == temp.name & (temp.type == "passive"))
            {
                Debug.Log("was passive");
                value = passiveSkill["damage"].ToString();
            }

            Debug.Log("dictval before check: " + value);


            // A row is made only for values other than n/a, 0 and empty; every other value must
            // parse as a decimal.
            if ((value != "n/a") && (value != "0") && (!string.IsNullOrEmpty(value.ToString())))
            {
                Debug.Log(mountLevelData.name + " skills are " + mountLevelData.passive_id + " " + mountLevelData.active_id);
                Debug.Log(mountLevelData.name + " stat " + temp.name + " is " + value.ToString());
                // Math.Round on a decimal rounds halves to even, so 2.5 becomes 2 and 3.5 becomes
                // 4.
                numValue = (int)Math.Round(Convert.ToDecimal(value));
                value = numValue.ToString();



                if (mount.Equals(GA.Db.MountType.Dragon.ToString()) && value.Equals("-1"))
                {
                    double quantity = 0;
                    if (mountObj != null)
                    {
                        // Scales a base of 175 by the meta levelFactor at the mount's level.
                        // Without mountObj the value stays 175 and shows as 175 / s.
                        quantity = GA.Modules.Mount.MountModule.compoundScaling(175, GA.MetaCloud.GetMountModuleInfo().levelFactor, mountObj.level);
                    }
                    else
                    {
                        quantity = 175;
                    }
                    numValue = (int)Math.Round(quantity);
                    value = Math.Round(quantity).ToString();
                    value += " / s";
                }

                // Unit suffixes are appended in sequence, so a time stat of 5 becomes 5 sec.
                if (temp.description == "time")
                {
                    value += " sec";
                }

                // The single & evaluates every operand, so activeSkill must contain damage_type
                // whenever a stat reaches this line.
                if (temp.name.Equals("damage") & temp.type.Equals("active") & activeSkill["damage_type"].Equals("percent"))
                {
                    value += " %";
                }

                if ((mount.Equals(GA.Db.MountType.Dragon.ToString())) & temp.name.Equals("damage") & temp.type.Equals("mount"))
                {
                    value += " max";
                }

                if (temp.description == "rate")
                {
                    if (temp.type == "passive")
                    {
                        // Passive rates are multiplied by ten, so 3 shows as 30 / sec; Bear and
                        // Unicorn then overwrite any rate with 1 / 2 sec.
                        value = (int.Parse(value) * 10).ToString();
                    }
                    value += " / sec";
                    if (mount.Equals(GA.Db.MountType.Bear.ToString()))
                    {
                        value = "1 / 2 sec";
                    }
                    if (mount.Equals(GA.Db.MountType.Unicorn.ToString()))
                    {
                        value = "1 / 2 sec";
                    }
                }

                //stats to entryGrid
                addEntry(temp, value, entries);
                // An active percent-damage stat is added and then removed again, so it appears in
                // the grid but is not sent to the upgrade screen.
                if (temp.upgrades)
                {
                    upgradeStats.Add(temp, numValue);
                    //exclude dragon damage active from upgrades
                    if (temp.name.Equals("damage") & temp.type.Equals("active") & activeSkill["damage_type"].Equals("percent"))
                    {
                        upgradeStats.Remove(temp);
                    }
                }
            }
        }
        
       
        if (StatsBoxPrefab.activeSelf == true)
        {
            StatsBoxPrefab.SetActive(false);
        }
        
    }
    
    //Populates stats panel
    void addEntry(MountInfoResource.Item stat, string val, List<GameObject> entries)
    {

        // SetParent keeps the world scale by default, so the clone's local scale is reset to 1.
        // The strings are set before MountStatsData.Start copies them to the labels.
        GameObject attrEntry = Instantiate(StatsBoxPrefab);
        attrEntry.transform.SetParent(StatsGrid.transform);
        attrEntry.transform.localScale = new Vector3(1, 1, 1);
        attrEntry.GetComponent<MountStatsData>().statIcon.sprite = stat.image;
        attrEntry.GetComponent<MountStatsData>().statNameString = (I2.Loc.ScriptLocalization.Get(stat.translateKey));
        attrEntry.GetComponent<MountStatsData>().statRatingString = val;

        entries.Add(attrEntry);
    }

    public void fillLocalizedText()
    {
        if (unowned == false)
        {
            mountObj = PlayerCloud.GetMountItem((GA.Db.MountType)Enum.Parse(typeof(GA.Db.MountType), mount));
            // Only levels below 11 have a next level; at 11 the fraction is not recomputed, and
            // the upgrade button is hidden further down.
            if (mountObj.level + 1 < 12)
            {
                // The XP earned within the current level is divided by the amount needed for the
                // next one: xp 150, level total 100 and 100 needed give 0.5.
                mountLvlFraction = (float)((double)(mountObj.xp - MetaCloud.GetMountTotalXPAtLevel(mountObj.level)) /
                    (double)MetaCloud.MountCardsToLevelUp(mountObj.level));
            }
        }
        Debug.Log("localized text func lvlupFraction is " + mountLvlFraction);
        //grey out upgrade mount button if chest progress is under 100% or min level reached
        if (mountLvlFraction < 1)
        {
            upgradeMount.interactable = false;
            UpgradeGreyOut.SetActive(true);
        }
        else
        {
            upgradeMount.interactable = true;
            UpgradeGreyOut.SetActive(false);
            // An unowned mount keeps the grey overlay even when the fraction reaches 1, though the
            // button itself becomes interactable.
            if (unowned)
            {
                UpgradeGreyOut.SetActive(true);
            }
        }
        RarityWord.text = I2.Loc.ScriptLocalization.Get("collections_stats/mount_rarity");
        mountName.text = I2.Loc.ScriptLocalization.Get("beasts/" + mount.ToLower() + "_name");
        mountDescription.text = I2.Loc.ScriptLocalization.Get("beasts/" + mount.ToLower() + "_description");
        passiveTitle.text = I2.Loc.ScriptLocalization.Get("beasts/ui_collection_passive_ability");
        passiveDescription.text = I2.Loc.ScriptLocalization.Get("beasts/" + mount.ToLower() + "_passive");
        activeTitle.text = I2.Loc.ScriptLocalization.Get("beasts/ui_collection_active_ability");
        activeDescription.text = I2.Loc.ScriptLocalization.Get("beasts/" + mount.ToLower() + "_active");
        UpgradeText.text = I2.Loc.ScriptLocalization.Get("collections_stats/upgrade_text");

        //place upgradeButton
        if (unowned)
        {
            UpgradeAmount.text = "?";
        }
        else if (mountObj.level + 1 < 12)
        {
            upgradeMount.gameObject.SetActive(true);
            UpgradeAmount.text = MetaCloud.GetMountGoldToLevelUp(mountObj.level, mountObj.rarityType).ToString();
            // The cost turns red when the player's gold is below the level-up price and white
            // otherwise.
            if (PlayerCloud.GetCurrency("Gold") < MetaCloud.GetMountGoldToLevelUp(mountObj.level, mountObj.rarityType))
            {
                UpgradeAmount.color = new Color(1, 0, 0);
            }
            else
            {
                UpgradeAmount.color = new Color(1, 1, 1);
            }
        }
        else
        {
            upgradeMount.gameObject.SetActive(false);
        }
    }

    public void onClickUpgradeMount()
    {
        Debug.Log("onclick upgrade the mount!: " + mount + ". lvlupFraction is " + mountLvlFraction);
        // This repeats the grey-out rule, so a call made while the fraction is below 1 sends
        // nothing.
        if (mountLvlFraction >= 1)
        {

            // The wait indicator is switched on before sending; the callback turns it off first
            // for every response, errors included.
            Notification.Post(NotificationKey.NET_WAIT, true);

            new LogEventRequest()
                .SetEventKey("mountLevelUp_test")
                .SetEventAttribute("mount", mount)
                .SetMaxQueueTimeInSeconds(5)
                .SetMaxResponseTimeInSeconds(5)
                .Send((response) => {
                    Notification.Post(NotificationKey.NET_WAIT, false);
                    if (!response.HasErrors)
                    {

                        Notification.Post(NotificationKey.GAMESPARKS_VERSION_META, response.ScriptData.GetString("meta_version"));
                        Notification.Post(NotificationKey.GAMESPARKS_VERSION_CLIENT, response.ScriptData.GetString("client_version"));
                        // Everything through populateStatsGrid below sits inside this branch,
                        // whatever its indentation. A response with no errors but another status
                        // only posts the two version notifications.
                        if (response.ScriptData.GetString("status").Equals("SUCCESS"))
                        {
                            
                            DoozyUI.UIManager.ShowNotification("MountUpgradeScreen", -1, false);
                            // A zero-delay Invoke defers postUpgradeInfo to a later frame, so it
                            // posts the upgradeStats that populateStatsGrid rebuilds at the end of
                            // this callback.
                            Invoke("postUpgradeInfo", 0); //this is needed to send the upgrade screen the updated stat info
                            
                            // update mount needs for tutorial
                            Notification.Post(NotificationKey.UPGRADE, mountObj.type, MetaCloud.GetMountGoldToLevelUp(mountObj.level, mountObj.rarityType), MetaCloud.MountCardsToLevelUp(mountObj.level), mountObj.level); //used for tutorial update


                            // Gold is written to the wallet and announced here, and
                            // CURRENCY_CHANGE is posted again below with gold_balance, so
                            // listeners receive it twice.
                            updateCurrency(response, "gold");

                            animateLevelUp();


                        GSData mountData = response.ScriptData.GetGSData("mount_info");
                        string mountLevelInfoJson = response.ScriptData.GetGSData("mount_level_info").JSON;
                        // The new level data from the response is parsed and stored before the
                        // popup portrait and stats are refreshed from PlayerCloud.
                        MountLevelData updatedMountLevelData = JsonUtility.FromJson<MountLevelData>(mountLevelInfoJson);

                            PlayerCloud.SetMountItem(mountData);
                            PlayerCloud.SetMountLevelItem(updatedMountLevelData);

                        //tutorial
                        Notification.Post(NotificationKey.UPDATE_ITEM, mountObj);

                        MountPopUp.updatePopUpPortrait();
                        MountLevelData updatedSkillttributes1 = PlayerCloud.getMountLevelData(mountObj.type);
                        Debug.Log(updatedSkillttributes1.hp + " is the hp from cloud for " + mount );


                        // get updated gold // from response
                        int updatedGold = (int)response.ScriptData.GetInt("gold_balance");
                        Notification.Post(NotificationKey.CURRENCY_CHANGE, new CurrencyItem(CurrencyType.Gold, updatedGold));



                        // fillLocalizedText reloads mountObj from PlayerCloud, so
                        // populateStatsGrid then scales the dragon damage by the new level.
                        fillLocalizedText();
                        populateStatsGrid();
                    }

                    }
                    else
                    {
                        Notification.Post(NotificationKey.GAMESPARKS_ERROR, response);
                    }
                });
            }
        
    }//end upgradeMount

    /// <summary>
    /// Sends the mount name, the upgradeable stats and the rarity under the UpgradePopUpInfo key.
    /// </summary>
    private void postUpgradeInfo()
    {
        Notification.Post("UpgradePopUpInfo", mount, upgradeStats, mountObj.rarity);

    }

    private void upgradeCallback()
    {

    }

    private void animateLevelUp()
    {

    } //end animateLevelUp

    /// <summary>
    /// Reads &lt;currency&gt;_balance from the response. gold is stored under the wallet key gold,
    /// gem is read from gem_balance and stored under gems, and any other name is only logged.
    /// </summary>
    public void updateCurrency(LogEventResponse response, string currency)
    {

        if(!response.HasErrors)
        {


            int value = (int )response.ScriptData.GetInt(currency + "_balance");
            if (currency == "gold")
            {
                Dictionary<string, object> dict = PlayerCloud.GetWalletDict();
                dict["gold"] = value;

                CurrencyItem currencyItem = new CurrencyItem();
                currencyItem.type = CurrencyType.Gold;
                currencyItem.value = value;
                Notification.Post(NotificationKey.CURRENCY_CHANGE, currencyItem);
            }
            else if (currency == "gem")
            {
                Dictionary<string, object> dict = PlayerCloud.GetWalletDict();
                dict["gems"] = value;

                CurrencyItem currencyItem = new CurrencyItem();
                currencyItem.type = CurrencyType.Gems;
                currencyItem.value = value;
                Notification.Post(NotificationKey.CURRENCY_CHANGE, currencyItem);

            }
            Debug.Log("updated currency in playercloud for: " + currency);
        }else{
            Debug.Log("failed to update " + currency);
        }
    }



}
