/*
 * Turns one end-of-match JSON report into six Unity Analytics events, match_end1 to match_end6,
 * sent through UnityAnalyticsManager. parseJson reads the report with SimpleJSON and JsonUtility.
 * It tallies usage, potion use, kill lists and deaths per mount into nine-slot arrays indexed by
 * mount id minus one, fills six payload objects, and calls helpers that each send one event.
 * Callers set the battle-start delay with StartTimerWhenButtonPressed and then
 * StartTimerWhenBattleStarted before calling parseJson. parseJson ends with resetValues, which
 * replaces every tally and payload with fresh ones.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using SimpleJSON;


public class UnityAnalyticsJsonParser : MonoSingleton<UnityAnalyticsJsonParser>
{
    public const string UA_MATCH_END1 = "match_end1";
    public const string UA_MATCH_END2 = "match_end2";
    public const string UA_MATCH_END3 = "match_end3";
    public const string UA_MATCH_END4 = "match_end4";
    public const string UA_MATCH_END5 = "match_end5";
    public const string UA_MATCH_END6 = "match_end6";

    /// <summary>
    /// Running highest kills value seen in the mount_stats loop of parseJson. It starts at -1 so
    /// that an entry with 0 kills still counts as a new highest, and resetValues leaves it
    /// untouched.
    /// </summary>
    private int MAXIMUN_KILLS = -1;

    private AnalyticObjects.MatchEndMountResults[] matchEndMountResultsobjs;
    private AnalyticObjects.MountInstanceUse[] mountInstanceUseObjs;
    /// <summary>
    /// Holds the player_stats object of the most recent report.
    /// </summary>
    private AnalyticObjects.MatchEndPlayerStats matchEndPlayerStats;

    /// <summary>
    /// mountItemPair maps a mount id to the equipped_potion of that mount's first instance in the
    /// match, and its keys also mark which mounts have already been seen.
    /// </summary>
    private Dictionary< int, int> mountItemPair, mountFreq;
	/// <summary>
	/// The arrays have nine slots indexed by mount id minus one, so mount ids must be 1 to 9 or the
	/// indexing throws. mountSeq is the exception: it holds mount ids in order of first appearance.
	/// </summary>
	private int[] mountsUsage, itemUsage,mountDeaths,mountSeq, killStreak;
	/// <summary>
	/// numOfMounts counts the distinct mounts seen so far, which is also the next free slot in
	/// mountSeq.
	/// </summary>
	private int numOfMounts, max_kills, max_kills_mount, potion;

	/// <summary>
	/// The "id:potion" text for the mount picked in the mount_stats loop.
	/// </summary>
	private string mountitemPair;

    /// <summary>
    /// Payloads, one per event. Each is filled over the course of parseJson and then replaced by
    /// resetValues.
    /// </summary>
    private AnalyticObjects.ua_match_end1 ua_obj1;
    private AnalyticObjects.ua_match_end2 ua_obj2;
    private AnalyticObjects.ua_match_end3 ua_obj3;
    private AnalyticObjects.ua_match_end4 ua_obj4;
    private AnalyticObjects.ua_match_end5 ua_obj5;
    private AnalyticObjects.ua_match_end6 ua_obj6;

    private float timeButtonPressed { get; set; }
    private float timeBattleStarted { get; set; }

    /// <summary>
    /// Gives the next match empty tallies and empty payloads. Because ua_obj1 is replaced,
    /// time_for_battle must be set again before the next parseJson.
    /// </summary>
    void resetValues(){
        numOfMounts = 0;
        mountItemPair = new Dictionary<int, int>();
        mountFreq = new Dictionary<int, int>();
        mountsUsage = new int[9];
        itemUsage = new int[9];
        mountDeaths = new int[9];
        mountSeq = new int[9];
        killStreak = new int[9];
        max_kills = 0;
        max_kills_mount = 0;
        potion = 0;

        ua_obj1 = new AnalyticObjects.ua_match_end1();
        ua_obj2 = new AnalyticObjects.ua_match_end2();
        ua_obj3 = new AnalyticObjects.ua_match_end3();
        ua_obj4 = new AnalyticObjects.ua_match_end4();
        ua_obj5 = new AnalyticObjects.ua_match_end5();
        ua_obj6 = new AnalyticObjects.ua_match_end6();


    }

    /// <summary>
    /// Unity calls this once before the first frame. It builds the same per-match state as
    /// resetValues, so the timer methods and parseJson have objects to write into.
    /// </summary>
    void Start(){

        numOfMounts = 0;
        mountItemPair = new Dictionary<int, int>();
        mountFreq = new Dictionary<int, int>();
        mountsUsage = new int[9];
        itemUsage = new int[9];
        mountDeaths = new int[9];
        mountSeq = new int[9];
        killStreak = new int[9];

        ua_obj1 = new AnalyticObjects.ua_match_end1();
        ua_obj2 = new AnalyticObjects.ua_match_end2();
        ua_obj3 = new AnalyticObjects.ua_match_end3();
        ua_obj4 = new AnalyticObjects.ua_match_end4();
        ua_obj5 = new AnalyticObjects.ua_match_end5();
        ua_obj6 = new AnalyticObjects.ua_match_end6();

        string json = "{\n\"prestige_acquired\":0,\n\"mount_instance_use\":[\n{\n\"mount_index_id\":8,\n\"end_time\":77606,\n\"equipped_potion\":0,\n\"cheer_points_earned\":129.67894,\n\"damage_done\":2261.75,\n\"total_time\":-77678,\n\"kill_list\":[\n{\n\"mount_level\":7,\n\"opp_mount_index_id\":7\n}\n],\n\"equipped_potion_use_count\":0,\n\"killed_by\":{\n\"mount_level\":7,\n\"opp_mount_index_id\":9\n},\n\"damage_taken\":615.1214,\n\"buffs_captured\":\"2,2\",\n\"spawn_time\":-72\n},\n{\n\"mount_index_id\":6,\n\"end_time\":25430,\n\"equipped_potion\":0,\n\"cheer_points_earned\":145.821884,\n\"damage_done\":2060.0,\n\"total_time\":45394,\n\"kill_list\":[\n{\n\"mount_level\":7,\n\"opp_mount_index_id\":9\n},\n{\n\"mount_level\":7,\n\"opp_mount_index_id\":7\n}\n],\n\"equipped_potion_use_count\":0,\n\"killed_by\":{\n\"mount_level\":5,\n\"opp_mount_index_id\":4\n},\n\"damage_taken\":1073.16638,\n\"buffs_captured\":\",2,2,1\",\n\"spawn_time\":70824\n},\n{\n\"mount_index_id\":2,\n\"end_time\":15586,\n\"equipped_potion\":0,\n\"cheer_points_earned\":-12.6880007,\n\"damage_done\":410.4,\n\"total_time\":3609,\n\"kill_list\":[],\n\"equipped_potion_use_count\":0,\n\"killed_by\":{\n\"mount_level\":5,\n\"opp_mount_index_id\":4\n},\n\"damage_taken\":468.1302,\n\"buffs_captured\":\"\",\n\"spawn_time\":19195\n},\n{\n\"mount_index_id\":9,\n\"end_time\":6726,\n\"equipped_potion\":2,\n\"cheer_points_earned\":43.0856323,\n\"damage_done\":432.47998,\n\"total_time\":3172,\n\"kill_list\":[\n{\n\"mount_level\":5,\n\"opp_mount_index_id\":4\n}\n],\n\"equipped_potion_use_count\":1,\n\"killed_by\":{\n\"mount_level\":5,\n\"opp_mount_index_id\":4\n},\n\"damage_taken\":706.6117,\n\"buffs_captured\":\"\",\n\"spawn_time\":9898\n}\n],\n\"number_of_final_blows\":4,\n\"timestamp\":\"2017-03-1611:04:58\",\n\"number_of_artifacts\":0,\n\"gem_balance\":845,\n\"tie\":1,\n\"crystal_id\":\"\",\n\"player_level\":0,\n\"arena_id\":\"free_for_all\",\n\"artifact_id\":\"\",\n\"time_elapsed_artifact\":0,\n\"gold_acquired\":12,\n\"prestige\":140,\n\"position_acquired\":2,\n\"buff_id\":\"2,2,2,2,1\",\n\"crystal_level\":\"\",\n\"mount_level\":\"1,0,0,0,0,0,0,0,0\",\n\"buffs_captured\":5,\n\"number_of_mounts\":9,\n\"damage_to_player2\":4793.6167,\n\"damage_to_player3\":0,\n\"damage_to_player4\":0,\n\"mount_id\":\"9,7,2,5,3,1,4,6,8\",\n\"total_players\":2,\n\"max_prestige\":140,\n\"total_cheer_points\":305.8983,\n\"gold_balance\":1095,\n\"mount_stats\":[\n{\n\"kills\":1,\n\"mount_id\":9,\n\"buffs_captured\":0\n},\n{\n\"kills\":0,\n\"mount_id\":7,\n\"buffs_captured\":0\n},\n{\n\"kills\":0,\n\"mount_id\":2,\n\"buffs_captured\":0\n},\n{\n\"kills\":0,\n\"mount_id\":5,\n\"buffs_captured\":0\n},\n{\n\"kills\":0,\n\"mount_id\":3,\n\"buffs_captured\":0\n},\n{\n\"kills\":0,\n\"mount_id\":1,\n\"buffs_captured\":0\n},\n{\n\"kills\":0,\n\"mount_id\":4,\n\"buffs_captured\":0\n},\n{\n\"kills\":2,\n\"mount_id\":6,\n\"buffs_captured\":3\n},\n{\n\"kills\":1,\n\"mount_id\":8,\n\"buffs_captured\":2\n}\n],\n\"high_priority_target_time\":91,\n\"total_kill_list\":[\n{\n\"mount_level\":7,\n\"opp_mount_index_id\":7\n},\n{\n\"mount_level\":7,\n\"opp_mount_index_id\":9\n},\n{\n\"mount_level\":7,\n\"opp_mount_index_id\":7\n},\n{\n\"mount_level\":5,\n\"opp_mount_index_id\":4\n}\n],\n\"player_stats\":{\n\"kills\":4,\n\"buffs_captured\":5,\n\"death\":4\n},\n\"match_id\":\"4053b213-d74d-4fed-8605-e7d1a4f9d37c\",\n\"player_id\":\"58c7bf9556c7df652b5e225d\",\n\"revision\":\"version0.5\",\n\"number_of_crystals\":0,\n\"artifact_level\":\"\"\n}";


    }

    public void StartTimerWhenButtonPressed(float time){
        timeButtonPressed = time;
    }

    /// <summary>
    /// The delay is the difference of the two times, truncated toward zero by the int cast: pressed
    /// at 12.4 and started at 20.9 gives 8.5, sent as 8. Call this after
    /// StartTimerWhenButtonPressed and before parseJson.
    /// </summary>
    public void StartTimerWhenBattleStarted(float time){
        timeBattleStarted = time;
        ua_obj1.time_for_battle = (int)(timeBattleStarted - timeButtonPressed);
    }

	/// <summary>
	/// Reads one match report, sends events in the order 4, 2, 5, 3, 1, 6, and then resets all
	/// per-match state.
	/// </summary>
	public void parseJson(string json){
		JSONNode data = JSON.Parse (json);
        JSONNode playerstats = data ["player_stats"];
		// The player_stats subtree is turned back into JSON text so JsonUtility can map it. Fields
		// that are absent keep their defaults.
		matchEndPlayerStats = JsonUtility.FromJson<AnalyticObjects.MatchEndPlayerStats>(playerstats.ToString());	
		AnalyticObjects.MatchEndPhoton matchEnd =  JsonUtility.FromJson<AnalyticObjects.MatchEndPhoton>(json);

		ua_obj1.kills = matchEndPlayerStats.kills;
		ua_obj1.deaths = matchEndPlayerStats.death;
		ua_obj1.position = matchEnd.position_acquired;
		// Number of mount instances, that is, spawns of a mount during the match.
		int numMounts = data["mount_instance_use"].Count;

        // match_id must be present on every payload before any event is sent, and event 4 is sent
        // on the very next line.
        ua_obj1.match_id = matchEnd.match_id;
        ua_obj2.match_id = matchEnd.match_id;
        ua_obj3.match_id = matchEnd.match_id;
        ua_obj4.match_id = matchEnd.match_id;
        ua_obj5.match_id = matchEnd.match_id;
        ua_obj6.match_id = matchEnd.match_id;
		sendForMacthEnd4(matchEnd.mount_level);

        Debug.Log("match_id: " + ua_obj4.match_id);
        Debug.Log("num of mounts: " + numMounts);

        for(int i = 0; i < numMounts; i++){

			JSONNode instance = data ["mount_instance_use"] [i];
			JSONNode endTime = data ["mount_instance_use"][i]["end_time"];

            // Size of this instance's kill list, the number of kills made during this one spawn.
            int numOfKillsBy = data["mount_instance_use"][i]["kill_list"].Count;
			AnalyticObjects.MountInstanceUse mountInstanceUse = JsonUtility.FromJson<AnalyticObjects.MountInstanceUse>(instance.ToString());			
			int equippedPotion;

			// A mount seen before adds to its tallies. A mount seen for the first time starts them
			// and claims a slot in mountSeq.
			if (mountItemPair.TryGetValue(mountInstanceUse.mount_index_id, out equippedPotion)) {
				mountsUsage[mountInstanceUse.mount_index_id - 1]++;
				itemUsage[mountInstanceUse.mount_index_id - 1] += mountInstanceUse.equipped_potion_use_count;
				// killStreak keeps the largest kill list from any single instance, not a sum. For
				// example, mount 3 spawning twice with 2 and then 1 kills keeps 2.
				if(numOfKillsBy > killStreak[mountInstanceUse.mount_index_id - 1]){
					killStreak[mountInstanceUse.mount_index_id - 1] = numOfKillsBy;
				}
			} else {
				mountsUsage[mountInstanceUse.mount_index_id - 1] = 1;
				itemUsage[mountInstanceUse.mount_index_id - 1] = mountInstanceUse.equipped_potion_use_count;
				mountItemPair.Add(mountInstanceUse.mount_index_id, mountInstanceUse.equipped_potion);
				// This only fills the mount's slot in ua_obj2. The event itself is sent once,
				// after the loop.
				SendForMatchEnd2(mountInstanceUse.mount_index_id,mountInstanceUse.equipped_potion);
				// Order of first appearance: instances of mounts 3, 5, 3 leave mountSeq as 3, 5,
				// 0, and so on, with numOfMounts at 2.
				mountSeq[numOfMounts] = mountInstanceUse.mount_index_id;
				numOfMounts++;
				killStreak[mountInstanceUse.mount_index_id-1] = numOfKillsBy;
			}


            //if endtime is 0 it indicates that mount dies.
            if (string.Compare((string)endTime, "0") == 0) {
				mountDeaths[mountInstanceUse.mount_index_id-1]++;
			}

		}

        // Sent after the loop so that ua_obj2 holds a slot for every mount used.
        UnityAnalyticsManager.Get.MatchEndEvent2(UA_MATCH_END2, ua_obj2);

		// calculateKills must run before calculateDeaths, because calculateDeaths sends ua_obj1
		// and that payload carries the max_kills fields set here.
		calculateKills (killStreak);
		SendForMatchEnd5 (itemUsage);
        sendForMatchEnd3(mountsUsage);

		calculateDeaths (mountDeaths);
		mountSequence (mountSeq, numOfMounts);

        // Scans the per-mount totals in mount_stats. An entry replaces the current pick only when
        // its kills exceed MAXIMUN_KILLS, so on a tie the earlier entry stays.
        for (int i = 0; i < data ["mount_stats"].Count; i++)
        {
			JSONNode mountStats = data ["mount_stats"] [i];
            AnalyticObjects.MatchEndMountResults matchEndMountResults = JsonUtility.FromJson<AnalyticObjects.MatchEndMountResults>(mountStats.ToString());
			int equippedPotion;
			if (mountItemPair.TryGetValue( matchEndMountResults.mount_id, out equippedPotion)) {
				 // in the set
			} else {
				// A mount with no instance this match is paired with potion 0.
				equippedPotion = 0;
			}

            int kills = matchEndMountResults.kills;
            if(kills > MAXIMUN_KILLS){
				MAXIMUN_KILLS = kills;
				max_kills = matchEndMountResults.kills;
                max_kills_mount = matchEndMountResults.mount_id;
				mountitemPair = max_kills_mount.ToString() +  ":" + equippedPotion.ToString();
            }

        }

		ua_obj1.max_kills = max_kills;
		ua_obj1.max_kills_mount = mountitemPair;

        // Clears all per-match state, including the payloads, once the events have been sent.
        resetValues();

    }

	/// <summary>
	/// Copies the first-appearance order into mount1_used to mount9_used. Slots past the number of
	/// distinct mounts stay 0; for example, 3, 5, 0... sends mount1_used=3, mount2_used=5 and 0 for
	/// the rest.
	/// </summary>
	private void mountSequence(int[] arr, int size){
		for(int i = 0; i < 9; i++){
			switch (i+1){
				case 1:
					ua_obj6.mount1_used = arr[i];
					break;
				case 2:
					ua_obj6.mount2_used = arr[i];
					break;
				case 3:
					ua_obj6.mount3_used = arr[i];
					break;
				case 4:
					ua_obj6.mount4_used = arr[i];
					break;
				case 5:
					ua_obj6.mount5_used = arr[i];
					break;
				case 6:
					ua_obj6.mount6_used = arr[i];
					break;
				case 7:
					ua_obj6.mount7_used = arr[i];
					break;
				case 8:
					ua_obj6.mount8_used = arr[i];
					break;
				case 9:
					ua_obj6.mount9_used = arr[i];
					break;
			}
		}
        UnityAnalyticsManager.Get.MatchEndEvent6(UA_MATCH_END6, ua_obj6);
	}

	/// <summary>
	/// Picks the mount id with the largest single-instance kill list and formats it as "id:potion".
	/// Because the comparison is strict, ties go to the lowest id, and since maxValue starts at -1,
	/// all zeros still choose id 1 with value 0. For example, killStreak 0,2,0,0,0,0,0,0,2 gives
	/// max_kills 2 and mount "2:" followed by that mount's potion.
	/// </summary>
	private void calculateKills(int[] arr){
		int maxValue = -1;
		int value;
		int maxId = 0;
		string maxitemPair = string.Empty;

        for(int i = 0; i < 9; i++){
			int value_i = arr [i];
			int equippedPotion;
			if (mountItemPair.TryGetValue(i+1, out equippedPotion)) {
				// in the set
			} else {
				equippedPotion = 0;
			}

			if (value_i > maxValue) {
				maxValue = value_i;
				value = arr [i];
				maxId = i + 1;
				maxitemPair = maxId.ToString() + ":" + equippedPotion.ToString();
			}
		}
		UnityEngine.Debug.Log (string.Format ("max kills death {0} is {1}", maxId, maxValue));
		ua_obj1.max_kills = maxValue;
		ua_obj1.max_kills_mount = maxitemPair;
        
    }

    /// <summary>
    /// Works the same way as calculateKills but over mountDeaths. It then sets match_type and sends
    /// event 1, the only place match_end1 is sent.
    /// </summary>
    private void calculateDeaths(int[] arr){
        int maxValue = -1;
        int value;
        int maxId = 0;
        string maxitemPair = string.Empty;

        for(int i = 0; i < 9; i++){
            int value_i = arr [i];
            int equippedPotion;
            if (mountItemPair.TryGetValue(i+1, out equippedPotion)) {
                // in the set
            } else {
                equippedPotion = 0;
            }

            if (value_i > maxValue) {
                maxValue = value_i;
                value = arr [i];
                maxId = i + 1;
                maxitemPair = maxId.ToString() + ":" + equippedPotion.ToString();
            }
        }
        ua_obj1.max_deaths = maxValue;
        ua_obj1.max_deaths_mount = maxitemPair;
        // Ranked battles are reported as "battle" and unranked ones as "casual". Any other battle
        // type leaves match_type at the default of the fresh payload.
        var matchType = GA.PhotonMatchmaking.Instance.currentBattleType;
        switch (matchType) {
        case GA.BattleType.kRank:
            ua_obj1.match_type = "battle";
            break;
        case GA.BattleType.kUnRank:
            ua_obj1.match_type = "casual";
            break;
        }
        UnityAnalyticsManager.Get.MatchEndEvent1 (UA_MATCH_END1, ua_obj1);
    }

	/// <summary>
	/// freq is itemUsage, the sum of equipped_potion_use_count over all instances of each mount,
	/// spread into the nine per-mount fields.
	/// </summary>
	private void SendForMatchEnd5(int[] freq){
		for(int i = 0; i < 9; i++){
			switch (i+1){
			case 1:
				ua_obj5.item_use_mount1 = freq[i];
				break;
			case 2:
				ua_obj5.item_use_mount2 = freq[i];
				break;
			case 3:
				ua_obj5.item_use_mount3 = freq[i];
				break;
			case 4:
				ua_obj5.item_use_mount4 = freq[i];
				break;
			case 5:
				ua_obj5.item_use_mount5 = freq[i];
				break;
			case 6:
				ua_obj5.item_use_mount6 = freq[i];
				break;
			case 7:
				ua_obj5.item_use_mount7 = freq[i];
				break;
			case 8:
				ua_obj5.item_use_mount8 = freq[i];
				break;
			case 9:
				ua_obj5.item_use_mount9 = freq[i];
				break;
			}
		}
		UnityAnalyticsManager.Get.MatchEndEvent5(UA_MATCH_END5, ua_obj5);
	}

	/// <summary>
	/// Writes "mount:potion" into the slot for this mount id, so mount 4 with potion 2 gives
	/// mount_item_4 = "4:2". An id outside 1 to 9 matches no case and changes nothing.
	/// </summary>
	private void SendForMatchEnd2(int mount_id, int potion_id){


		switch (mount_id){
			case 1:
				ua_obj2.mount_item_1 = mount_id.ToString() + ":" + potion_id.ToString();
				break;
			case 2:
				ua_obj2.mount_item_2 = mount_id.ToString() + ":" + potion_id.ToString();
				break;
			case 3:
				ua_obj2.mount_item_3 = mount_id.ToString() + ":" + potion_id.ToString();;
				break;
			case 4:
				ua_obj2.mount_item_4 = mount_id.ToString() + ":" + potion_id.ToString();;
				break;
			case 5:
				ua_obj2.mount_item_5 = mount_id.ToString() + ":" + potion_id.ToString();;
				break;
			case 6:
				ua_obj2.mount_item_6 = mount_id.ToString() + ":" + potion_id.ToString();;
				break;
			case 7:
				ua_obj2.mount_item_7 = mount_id.ToString() + ":" + potion_id.ToString();;
				break;
			case 8:
				ua_obj2.mount_item_8 = mount_id.ToString() + ":" + potion_id.ToString();;
				break;
			case 9:
				ua_obj2.mount_item_9 = mount_id.ToString() + ":" + potion_id.ToString();;
				break;
		}
	}

	/// <summary>
	/// Splits the comma-separated mount_level text by position, so entry n goes to mount_level_n
	/// and missing positions become 0; for example, "4,2" gives 4, 2 and seven zeros. Every present
	/// entry must be an integer, and an empty string splits into one empty entry, which int.Parse
	/// rejects.
	/// </summary>
	private void sendForMacthEnd4(string level){
		string[] mountSplit = level.Split(',');
		ua_obj4.mount_level_1 = mountSplit.Length >= 1? int.Parse(mountSplit[0]): 0;
		ua_obj4.mount_level_2 = mountSplit.Length >= 2? int.Parse(mountSplit[1]): 0;
		ua_obj4.mount_level_3 = mountSplit.Length >= 3? int.Parse(mountSplit[2]): 0;
		ua_obj4.mount_level_4 = mountSplit.Length >= 4? int.Parse(mountSplit[3]): 0;
		ua_obj4.mount_level_5 = mountSplit.Length >= 5? int.Parse(mountSplit[4]): 0;
		ua_obj4.mount_level_6 = mountSplit.Length >= 6? int.Parse(mountSplit[5]): 0;
		ua_obj4.mount_level_7 = mountSplit.Length >= 7? int.Parse(mountSplit[6]): 0;
		ua_obj4.mount_level_8 = mountSplit.Length >= 8? int.Parse(mountSplit[7]): 0;
		ua_obj4.mount_level_9 = mountSplit.Length >= 9? int.Parse(mountSplit[8]): 0;
		UnityAnalyticsManager.Get.MatchEndEvent4(UA_MATCH_END4, ua_obj4);

	}

	/// <summary>
	/// freq is mountsUsage, the number of instances of each mount. Slot i goes to field i+1.
	/// </summary>
	private void sendForMatchEnd3(int[] freq){
        for(int i = 0; i < 9; i++){
			switch (i+1){
				case 1:
					ua_obj3.mount_item_1_freq = freq[i];
						break;
				case 2:
					ua_obj3.mount_item_2_freq = freq[i];
						break;
				case 3:
					ua_obj3.mount_item_3_freq = freq[i];
						break;
				case 4:
						ua_obj3.mount_item_4_freq = freq[i];
						break;
				case 5:
						ua_obj3.mount_item_5_freq = freq[i];
						break;
				case 6:
						ua_obj3.mount_item_6_freq = freq[i];
						break;
				case 7:
						ua_obj3.mount_item_7_freq = freq[i];
						break;
				case 8:
						ua_obj3.mount_item_8_freq = freq[i];
						break;
				case 9:
						ua_obj3.mount_item_9_freq = freq[i];
						break;
			}
		}
        UnityAnalyticsManager.Get.MatchEndEvent3(UA_MATCH_END3, ua_obj3);
    }
}
