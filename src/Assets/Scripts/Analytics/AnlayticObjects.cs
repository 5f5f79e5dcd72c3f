/*
 * Declares the data shapes for analytics events as nested classes of AnalyticObjects, each a flat
 * set of public fields with no behaviour beyond a few ToString overrides. Most are marked
 * [Serializable], so Unity's serializer can read their public fields; OpponentMatchInformation and
 * MatchBeginInfo are not. There are two parallel families: the ua_ classes and the Chest, Store,
 * session and match classes, which often describe the same events with different field names.
 * Match-end data exists as structured arrays in MatchEndPhoton and as string fields in
 * MatchEndSubmission and MatchEndFight. The ToString overrides on MountInstanceUse, KillInfo and
 * MatchEndMountResults produce brace-delimited text ending in a comma, so entries can be joined
 * into a list.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

/// <summary>
/// The outer class has no fields or methods of its own; it only groups the payload types, which are
/// referenced as AnalyticObjects.Name.
/// </summary>
public class AnalyticObjects
{
    //# 1.ChestCapture
    [Serializable]
    public class ua_chestCapture
    {
        /// <summary>
        /// Nothing here checks source or flow against a fixed set, so any string assigned is kept
        /// as is.
        /// </summary>
        public string source;     //"mainmenu"
        public string flow;       //"collect"
        /// <summary>
        /// The current_gold, current_gems and current_prestige trio recurs across the ua_ classes.
        /// These fields hold only what the caller assigns, and nothing here refreshes them.
        /// </summary>
        public int current_gold;
        public int current_gems;
        public int current_prestige;
    }

    //# 2.Upgrade
    [Serializable]
    public class ua_upgrade
    {
        public int gold_spent;  //  20,
        public string mount_id;
        public int mount_level; // 16,
        public int current_gold;
        public int current_gems;
        public int current_prestige;
    }
    //# 3.ScreenChange
    [Serializable]
    public class ua_screen
    {
        /// <summary>
        /// screen_id is the only event-specific field; ScreenChange carries the same id without the
        /// balance trio.
        /// </summary>
        public string screen_id;

        public int current_gold;
        public int current_gems;
        public int current_prestige;
    }

    //# 4.ad (ad_ticket(string), current_gold, current_gems, source)
    [Serializable]
    public class ua_ad
    {
        /// <summary>
        /// ad_ticket is a string, while VideoWatched identifies a video with an int videoId.
        /// </summary>
        public string ad_ticket;
        public int current_gold;
        public int current_gems;
        public int current_prestige;
        public string source;
    }


    //# 5.tutorial_step (step_id(string))
    [Serializable]
    public class ua_tutorial
    {
        /// <summary>
        /// ua_tutorial holds just the step id; TutorialComplete pairs a step id with a float
        /// time_elapsed.
        /// </summary>
        public string step_id;
    }

    // # 6.currency_flow (quantity_mounts, quantity_potions, quantity_gold, quantity_gems, source, flow, current_gold, current_gems, current_prestige)
    [Serializable]
    public class ua_currencyflow
    {
        /// <summary>
        /// The four quantities are plain ints with no sign rule, so whether currency came in or
        /// went out can only be read from flow.
        /// </summary>
        public int quantity_mounts;
        public int quantity_potions;
        public int quantity_gold;
        public int quantity_gems;
        public string source;
        public string flow;
        public int current_gold;
        public int current_gems;
        public int current_prestige;
    }



    //# 7.match_end1 (match_id, kills, max_kills, max_kills_mount, deaths, max_deaths, max_deaths_mount, position, time_for_battle, match_type)
    [Serializable]
    public class ua_match_end1
    {

        /// <summary>
        /// The match-end data is split over ua_match_end1 to ua_match_end6. match_id is the one
        /// field all six share, so it must carry the same value in each to relate them to one
        /// match.
        /// </summary>
        public string match_id;
        public int kills;
        public int max_kills;
        public string max_kills_mount;
        public int deaths;
        public int max_deaths;
        public string max_deaths_mount;
        public int position;
        public int time_for_battle;
        public string match_type;
    }


    //# 8.match_end2(match_id, mount_item_1, mount_item_2, mount_item_3, mount_item_4, mount_item_5, mount_item_6, mount_item_7, mount_item_8, mount_item_9)
    [Serializable]
    public class ua_match_end2
    {

        /// <summary>
        /// Nine fixed slots rather than an array cap the record at nine mounts. Unfilled string
        /// slots stay null.
        /// </summary>
        public string mount_item_1;
        public string mount_item_2;
        public string mount_item_3;
        public string mount_item_4;
        public string mount_item_5;
        public string mount_item_6;
        public string mount_item_7;
        public string mount_item_8;
        public string mount_item_9;
        public string match_id;
    }


    //# 9.match_end3(match_id, mount_item_1_freq, mount_item_2_freq, mount_item_3_freq, mount_item_4_freq, mount_item_5_freq, mount_item_6_freq, mount_item_7_freq, mount_item_8_freq, mount_item_9_freq)
    [Serializable]
    public class ua_match_end3
    {

        /// <summary>
        /// Unfilled int slots default to 0, which cannot be told apart from a real zero frequency.
        /// </summary>
        public int mount_item_1_freq;
        public int mount_item_2_freq;
        public int mount_item_3_freq;
        public int mount_item_4_freq;
        public int mount_item_5_freq;
        public int mount_item_6_freq;
        public int mount_item_7_freq;
        public int mount_item_8_freq;
        public int mount_item_9_freq;
        public string match_id;
    }


    //# 10.match_end4(match_id, mount_level_1, mount_level_2, mount_level_3, mount_level_4, mount_level_5, mount_level_6, mount_level_7, mount_level_8, mount_level_9)
    [Serializable]
    public class ua_match_end4
    {

        /// <summary>
        /// Slot numbering follows the same 1 to 9 pattern as ua_match_end2 and ua_match_end3.
        /// </summary>
        public int mount_level_1;
        public int mount_level_2;
        public int mount_level_3;
        public int mount_level_4;
        public int mount_level_5;
        public int mount_level_6;
        public int mount_level_7;
        public int mount_level_8;
        public int mount_level_9;
        public string match_id;
    }


    //# 11.match_end5(match_id, item_use_mount1, item_use_mount2, item_use_mount3, item_use_mount4, item_use_mount5, item_use_mount6, item_use_mount7, item_use_mount8, item_use_mount9)
    [Serializable]
    public class ua_match_end5
    {
        /// <summary>
        /// item_use_mount1 to 9 drop the underscore before the digit, unlike the mount_item_ slots.
        /// </summary>
        public int item_use_mount1;
        public int item_use_mount2;
        public int item_use_mount3;
        public int item_use_mount4;
        public int item_use_mount5;
        public int item_use_mount6;
        public int item_use_mount7;
        public int item_use_mount8;
        public int item_use_mount9;
        public string match_id;
    }


    //# 12.match_end6(mount1_used, mount2_used, mount3_used, mount4_used, mount5_used, mount6_used, mount7_used, mount8_used, mount9_used, match_id)
    [Serializable]
    public class ua_match_end6
    {
        /// <summary>
        /// mount1_used to mount9_used are ints, so a used flag or a count must be encoded
        /// numerically.
        /// </summary>
        public int mount1_used;
        public int mount2_used;
        public int mount3_used;
        public int mount4_used;
        public int mount5_used;
        public int mount6_used;
        public int mount7_used;
        public int mount8_used;
        public int mount9_used;
        public string match_id;
    }

    //# test
    [Serializable]
    public class Test
    {
    }

    /// <summary>
    /// Install holds only operating system name and version as strings.
    /// </summary>
    [Serializable]public class Install
    {
        public string os;
        public string os_version;
    }
	[Serializable]
	public class TutorialComplete
	{
		public string step_id;
		/// <summary>
		/// time_elapsed is a float with no unit stated in code.
		/// </summary>
		public float time_elapsed;
	}

	[Serializable]
	public class Upgrade
	{
		public string  item_id;
		public int item_level;
		public int gold_spent;
		public int number_of_items_combined;
		public int prestige;
		public int gold_balance;
		public int gem_balance;
		/// <summary>
		/// prestige_type is a string stored next to the int prestige. Upgrade, StorePurchaseGame,
		/// StorePurchaseCash and MatchEndBasic all carry this pair.
		/// </summary>
		public string prestige_type;
	}

	[Serializable]
	public class MatchSearchCanceled
	{
		/// <summary>
		/// cancel_time is a float, matching searchTime in MatchEndPhoton and MatchEndSubmission.
		/// </summary>
		public float cancel_time;
	}

	[Serializable]
	public class VideoWatched
	{
		public int videoId;
		public int prestige;
		public int score;
		/// <summary>
		/// String is System.String, the same type as string elsewhere in the file.
		/// </summary>
		public String displayName;
	}

	[Serializable]
	public class ChestCaptured
	{
		/// <summary>
		/// gatcha_id, spelled as is, appears in ChestCaptured, ChestSpeedOpen, ChestClaim and
		/// chest_cancel.
		/// </summary>
		public string gatcha_id;
        public string source;
        public int prestige;
        public int gold_balance;
        public int gem_balance;
    }

	[Serializable]
	public class ChestSpeedOpen
	{
        public string gatcha_id;
        /// <summary>
        /// time_left is a long here and in chest_cancel, while cost_gems is an int.
        /// </summary>
        public long time_left;
        public string source;
        public int cost_gems;
        public int prestige;
        public int gold_balance;
        public int gem_balance;

    }

	[Serializable]
	public class ChestClaim
	{
		public string gatcha_id;
        public int prestige;
        public string source;
        public int gems_acquired;
        public int gold_acquired;
        /// <summary>
        /// The claim reports gems, gold and an optional mount id together; an unset
        /// mountid_acquired stays null.
        /// </summary>
        public string mountid_acquired;
        public int gold_balance;
        public int gem_balance;
    }
    //# chest_cancel (time_left, gatcha_id)
    [Serializable]
    public class chest_cancel
    {
        public long time_left;
        public string gatcha_id;
        public int prestige;
        public int gold_balance;
        public int gem_balance;
        public string source;
    }
    [Serializable]
	public class ScreenChange
	{
		public string screen_id;
	}

	[Serializable]
	public class StorePurchaseGame
	{
		public string currency_type;
		public int quantity_gold;
		public int quantity_gems;
		public string source;
		public int prestige;
		public string sink_id;
		public int gem_balance;
		public int gold_balance;
		public int cost;
		public string flow;
		public int player_level;
		public string prestige_type;
	}

	[Serializable]
	public class StorePurchaseCash
	{
		public int  quantity;
		public string package_id;
		public int prestige;
		public int gold_balance;
		public int gem_balance;
		/// <summary>
		/// Revenue is held as integer cents, so no fractional amounts arise; an int tops out at
		/// 2,147,483,647 cents.
		/// </summary>
		public int revenu_usd_cents;
		public string payment_mode;
		public string prestige_type;
	}

	[Serializable]
	public class session_end
	{
		/// <summary>
		/// prestige is a string here, unlike the int prestige in most classes, so a numeric value
		/// must be converted before assignment.
		/// </summary>
		public string prestige;
		public int mount_number;
		public int artifact_number;
		public int crystal_number;
		public int gold_balance;
		public int gem_balance;
		public string mount_id;
		public string artifact_id;
		public string crystal_id;
		/// <summary>
		/// Each buff type has its own count field rather than one keyed collection.
		/// </summary>
		public int buffs_healed;
		public int buffs_speed;
		public int buffs_double_damage;
	}

    //# match_begin (match_id, match_type, arena_id, attack_id, mount_id, opponent_id,prestige_opp)
    [Serializable]
	public class match_begin
	{
		public string match_id;
		public string match_type;
		public int prestige;
		public string arena_id;
		public string attack_id;
		public string opponent_id;
		/// <summary>
		/// The player's prestige is an int but prestige_opp is a string.
		/// </summary>
		public string prestige_opp;
    }

    [Serializable]
	public class profile
	{
		public int player_gender;
		public string player_name;
		public string player_skincolor;
    }

	//for non message server
	public class OpponentMatchInformation
	{
		/// <summary>
		/// OpponentMatchInformation is the only class here with a constructor, so id and prestige
		/// must both be given at creation. this.prestige separates the field from the same-named
		/// parameter.
		/// </summary>
		public string playerID;
		public int prestige;
		public OpponentMatchInformation(string id, int prestige)
		{
			playerID = id;
			this.prestige = prestige;
		}
	}


    public class MatchBeginInfo
    {
        /// <summary>
        /// The commented values are the field names that match_begin uses for the same data.
        /// </summary>
        public string matchId; //= "match_id";
        public string arenaId; //= "arena_id";
        public string matchType; //= "match_type";
    }


    //# session_start (version)
    [Serializable]
	public class session_start
	{
		/// <summary>
		/// session_start records max_prestige alongside prestige, the same pair found in
		/// MatchEndPhoton.
		/// </summary>
		public string version;
		public int prestige;
		public int number_of_mounts;
		public int gold_balance;
		public int gem_balance;
		public string mount_id;
		public int max_prestige;
	}

	/// <summary>
	/// ////////////////////////////// Match END sync DATA
	/// </summary>

	[Serializable]
	public class MatchEndPhoton
	{
		/// <summary>
		/// MatchEndPhoton mixes flat totals with the nested arrays below, so it holds the whole
		/// match-end picture in one object.
		/// </summary>
		public string match_id;
		public int prestige_acquired;
		public int total_cheer_points;
		public int number_of_final_blows;
		public int gems_balance;
		public int gold_balance;
		public int gold_acquired;
		public int number_of_artifacts;
		public int tie;
		public string crystal_id;
		public int player_level;
		public string arena_id;
		public long time_elpased_artifact;
		public int prestige;
		public int position_acquired;
		public string buff_id;
		public string crystal_level;
		public string artifact_level;
		public int number_of_crystals;
		public string mount_id;
		public string mount_level;
		public int buffs_captured;
		public int number_of_mounts;
		public int damage_to_player2;
		public int damage_to_player3;
		public int damage_to_player4;
		public int total_players;
		public int max_prestige;
		public long high_priority_target_time;

		//meta data containers for mount stats, use these for serializing the data before passing it to gameSparks event
		public AnalyticObjects.MatchEndMountResults[] mount_stats;
		public AnalyticObjects.MatchEndPlayerStats player_stats;
		/// <summary>
		/// mount_instance_use and total_kill_list are arrays, so their length gives the entry
		/// count. Each KillInfo in them is rendered by its own ToString.
		/// </summary>
		public AnalyticObjects.MountInstanceUse[] mount_instance_use;
		public AnalyticObjects.KillInfo[] total_kill_list;
        public float searchTime;
    }

	[System.Serializable]
	public class MountInstanceUse
	{
		public int mount_index_id;          // identification for refrencing mounts for serialized data, this is a unique int
		public float damage_done;          //total 
		public float damage_taken;         //total
		public float cheer_points_earned;
		public long spawn_time;           //(ms) time between match begin to spawn 
		public long end_time;             //(ms) time from match begin to mount death 
		public long total_time;           //(ms) end_time-spawn_time 
		public int equipped_potion;      //potion Id equipped during thi Mount's spawn
		public int equipped_potion_use_count; //number of times potion Id was collected by this mount
		/// <summary>
		/// ToString dereferences kill_list and killed_by, so both must be non-null before it is
		/// called. An empty kill_list is fine.
		/// </summary>
		public AnalyticObjects.KillInfo[] kill_list;
		public AnalyticObjects.KillInfo killed_by;

		public override string ToString()
		{
			base.ToString();
			// string.Concat calls ToString on each KillInfo and joins the results. For example,
			// two kills give "{opp_mount_index_id:3, mount_level:2},{opp_mount_index_id:5,
			// mount_level:1},".
			String ki = string.Concat<AnalyticObjects.KillInfo>(kill_list);
			// Only the trailing comma is removed. The length check matters because on an empty
			// list LastIndexOf returns -1, and Remove(-1) would throw.
			if(kill_list.Length > 0)
				ki = ki.Remove(ki.LastIndexOf(","));
			// Doubled braces are literal braces in string.Format. killed_by loses its trailing
			// comma the same way kill_list does, and the whole entry ends in "},", so several
			// entries can be concatenated.
			String s = string.Format("{{mount_index_id:{0}, spawn_time:{1}, end_time:{2}, total_time:{3}, cheer_points_earned:{4}, damage_done:{5}," +
				" damage_taken:{6}, kill_list:{7}, killed_by:{8}, equipped_potion:{9}, equipped_potion_use_count:{10} }},",
				mount_index_id, spawn_time, end_time, total_time, cheer_points_earned, damage_done,
				damage_taken, ki, killed_by.ToString().Remove(killed_by.ToString().LastIndexOf(",")), equipped_potion, equipped_potion_use_count);
			return(s);
		}
	}

	[System.Serializable]
	public class KillInfo
	{
		public int opp_mount_index_id;
		public int mount_level;

		/// <summary>
		/// KillInfo.ToString supplies the text that MountInstanceUse.ToString joins and trims.
		/// </summary>
		public override string ToString()
		{
			base.ToString();
			// opp_mount_index_id 3 with mount_level 2 yields "{opp_mount_index_id:3,
			// mount_level:2},", with unquoted keys.
			String s = string.Format("{{opp_mount_index_id:{0}, mount_level:{1}}},",
				opp_mount_index_id, mount_level);
			return(s);
		}
	}

	[Serializable]
	public class MatchEndMountResults
	{
		public int mount_id;
		public string mount_name;
		public int kills;
		public int buffs_captured;

		public override string ToString()
		{
			// mount_id 1, mount_name "x", 4 kills and 2 buffs yield "{mount_id:1, mount_name:x,
			// kills:4, buffs_captured:2 },".
			String s = string.Format("{{mount_id:{0}, mount_name:{1}, kills:{2}, buffs_captured:{3} }},",
				mount_id, mount_name, kills, buffs_captured);
			return(s);
		}
	}

	[Serializable]
	public class MatchEndPlayerStats
	{
		/// <summary>
		/// MatchEndPlayerStats is a single object per player, unlike the per-mount arrays.
		/// </summary>
		public int kills; //num total kills
		public int buffs_captured;
		public int death;    //num total death
	}

    /// <summary>
    //////////////////////////////////////    MatchEndSubmission and Ping
    /// </summary>

    [Serializable]
    public class MatchEndSubmission
    {
        /// <summary>
        /// MatchEndSubmission repeats most MatchEndPhoton fields. total_kill_list, mount_stats,
        /// player_stats and mount_instance_use are strings here, so the structured data must be
        /// rendered to text before it is assigned.
        /// </summary>
        public string match_id;
        public int prestige_acquired;
        public int total_cheer_points;
        public string total_kill_list;
        public int number_of_final_blows;
        public int gem_balance;
        public int gold_balance;
        public int gold_acquired;
        public int tie;
        public string arena_id;
        public int prestige;
        public int position_acquired;
        public string buff_id;
        public string mount_id;
        public string mount_level;
        public int buffs_captured;
        public int number_of_mounts;
        public int damage_to_player2;
        public int damage_to_player3;
        public int damage_to_player4;
        public int total_players;
        public int max_prestige;
        public long high_priority_target_time;
        public string mount_stats;
        public string player_stats;
		public string mount_instance_use;
        public float searchTime;
        /// <summary>
        /// The three ping fields have the same names and types as in Ping.
        /// </summary>
        public float ping_avg;
        public float ping_low;
        public float ping_high;
	}

    [Serializable]
    public class Ping
    {
        public string match_id;
        public float ping_avg;
        public float ping_low;
        public float ping_high;
    }

    [Serializable]
    public class MatchEndBasic
    {
        public string match_id;
        /// <summary>
        /// The string field is named DateTime, so inside this class that name means the field
        /// rather than System.DateTime.
        /// </summary>
        public string DateTime;
        public int prestige;
        public string prestige_type;
        public int gold_balance;
        public int gem_balance;
        public string mount_id;
        public string mount_level;
        public int position_acquired;
        /// <summary>
        /// match_search_time is a float, the same type as searchTime in MatchEndSubmission.
        /// </summary>
        public float match_search_time;
    }

    [Serializable]
    public class MatchEndFight
    {
        /// <summary>
        /// MatchEndBasic, MatchEndFight and MatchEndMisc largely repeat subsets of
        /// MatchEndSubmission's fields under the same names, each keyed by match_id.
        /// </summary>
        public string match_id;
        public int number_of_final_blows;
        public int damage_to_player2;
        public int damage_to_player3;
        public int damage_to_player4;
        public string player_stats;
        public int tie;
    }

    [Serializable]
    public class MatchEndMisc
    {
        public string match_id;
        public int max_prestige;
        public int number_of_mounts;
        public string arena_id;
        public string mount_id;
        public string mount_level;
        public int prestige_acquired;
        public int gold_acquired;
        /// <summary>
        /// MatchEndMisc carries both the total balances context (max_prestige, number_of_mounts)
        /// and the amounts gained in the match.
        /// </summary>
        public int buffs_captured;
    }
}
