/*
 * Data shapes for metadata: MetaCloud fills most of them with JsonUtility, which maps public
 * fields by name and needs [System.Serializable] on nested classes. LeagueModule nests league
 * styles, league types and per-division reward lists, where each reward holds items and a rank
 * range; most other classes mirror one row of a metadata table. Several numeric-looking fields are
 * strings, and for some of them MetaCloud converts the value where it reads it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The constructor guarantees itemData is non-null, while the lists start as null.
/// </summary>
public class MetaDataObject {
	public string version; 	
	public List<int> prestigeTable;
	public List<string> prestigeNameTable;
	public Dictionary<string, MetaItemData> itemData;
	public List<string> mounts;
    public GA.Modules.Mount.MountConfigData mountModule;

	public MetaDataObject () {
		itemData = new Dictionary<string, MetaItemData>();
	}
}

[System.Serializable]
public class LeagueModule {
    public string version;
    public List<LeagueStyle> league_style;
    public List<LeagueType> league_type;

    public List<DivisionRewards> division_rewards;
}

[System.Serializable]
public class DivisionRewards {
    public string divName;
    public List<LeagueReward> rewardList;
}

[System.Serializable]
public class LeagueType {
    public string type;
    public int minPlayers;
    public int maxPlayers;
    public string challengeShortCode;
    public string accessType;

}

[System.Serializable]
public class LeagueReward {
    public List<LeagueRewardItem> reward;
    public LeagueRewardRange rewardRange;
}

[System.Serializable]
public class LeagueRewardItem {
    public string name;
    public string value;
}

[System.Serializable]
public class LeagueRewardRange {
    public int top;
    public int bottom;
}

[System.Serializable]
public class LeagueStyle {
    public string type;
    public int max;
    public int leagueLength;
    public int leagueDownTime;
}

/// <summary>
/// extendingInterval is text; MetaCloud.getMatchmakingInterval converts it with int.Parse.
/// </summary>
[System.Serializable]
public class MatchmakingInfo {
    public string extendingInterval;
    public int rollbackState;
    public float rollbackTimeMs;
}

[System.Serializable]
public class MountData {
    public int id;
    public string attack_type;
    public float attack_speed;
    public string group;
    public string name;
    public float move_speed;
    public float rotate_speed;
    public float body_width;
    public float hp;
    public float damage;
    public float attack_angle;
    public float out_of_area_aiming_duration;
    public string multi_attack_kind;
    public float range;
    public int passive_id;
    public int active_id;
}

[System.Serializable]
public class SkillData
{
    public int id;
    public string name;
    public string type;
    public string attack_type;
    public string apply_to;
    public string cond_to_happen;
    public string add_to;
    public string cond_to_end;
    public float damage;
    public float max_damage;
    public string damage_type;
    public float damage_distance;
    public float heal;
    public string heal_type;
    public float heal_duration;
    public float speed_plus;
    public float speed_duration;
    public string speed_type;
    public float effect_duration;
    public float atkspeed_plus;
    public string atkspeed_plus_type;
    public float cool_down;
    public float ability_range;
    public float offset_dist;
    public int drop_weapon_id;

}
[System.Serializable]
public class SkillItemData
{
    public int id;
    public string name;
    public string rarity;
    /// <summary>
    /// Numeric-looking values such as min_division and stack_limit are held as strings here, unlike
    /// the int and float fields of ConsumableBattleItem.
    /// </summary>
    public string min_division;
    public string skill_id;
    public string stack_limit;
    public string cooldown_time;
    public string cooldown_type;
    public string consum_type;

}


[System.Serializable]
public class MetaItemData { // Takes in cloud data
	public string id; // character ID
	public string type; // Type of item
	public List<int> levelRange; // Range for leveling

    public MetaItemData() { // Basic empty initializer
		
	}
}

[System.Serializable]
public class ChestTierInfo
{
	public ChestTierItem[] items;
	/// <summary>
	/// 100 is the starting value that UpdateChestTier compares with the player's division; a
	/// mismatch triggers a server fetch.
	/// </summary>
	public int lastDivision = 100;
}

[System.Serializable]
public class ChestTierItem
{
	public string id;
	public float multiplier;
	public int dropCount;
}

[System.Serializable]
public class DropWeapon
{
    /// <summary>
    /// radius and life_duration are strings here; the int lookups in MetaCloud convert them with
    /// Convert.ToInt32.
    /// </summary>
    public string id;
    public string name;
    public string radius;
    public string life_duration;
    public string ignore_mount_id;
    public string skill_id;
}

[System.Serializable]
public class BuffData
{
    public int id;
    public string name;
    public string type;
    public string init_spawn_interval;
    public string spawn_interval;
    public string hp;
    public string shield_type;
    public string skill_id;
    public string alert_time;
    public string custom_value_1;
    public string custom_value_2;
    public string custom_value_3;
}

[System.Serializable]
public class BuffsInst
{
    /// <summary>
    /// index is the field getBuffsInstancesDataByID matches against.
    /// </summary>
    public string index;
    public string buff_id;
    public string x;
    public string y;
}

[System.Serializable]
public class ChestDefaultTime {
	public string chestTier;
	public int hours;

}

[System.Serializable]
public class ConsumableBattleItem {
    public string itemId = "NOTHING";
    public int id;
    public string rarity = "common";
    public int skill_id;
    public string name = "UNDEFINED";
    public string description = "UNDEFINEDD";
    public int stack_limit;
    public float cooldown_time;
    public int cooldown_type;
    public int consume_type;
    
}


/// <summary>
/// Top-level object returned by MetaCloud.getConsumableModel; data holds the consumable rows.
/// </summary>
public class ConsumableBattleModel {

    public string _id;
    public List<ConsumableBattleItem> data;
}
