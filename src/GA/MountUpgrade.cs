/*
 * Fills the mount upgrade pop-up when an UpgradePopUpInfo notification arrives. It picks the level
 * plate sprite from the rarity, optionally copies an existing stats box, and rebuilds one stat row
 * per entry of the upgrade dictionary. Each row shows the stat value and a "+N" growth figure that
 * MountModule computes from the configured level factor. The row template is active only while
 * rows are cloned. disableSelf hides the pop-up and, in the tutorial, advances the PlayMaker flow.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GA;
using System.Collections.Generic;
using Prirofen.Gamesparks;
using I2.Loc;
using UnityEngine.SceneManagement;
using GA.Modules.Currency;
using GameSparks.Api.Responses;
using GA.Modules.Mount;
using DarkTonic.MasterAudio;
using DarkArtsStudios.ScreenshotCreator;
using UnityEngine.Purchasing;
using Fyber;
using GameSparksRT;
using Com.QuaraNix;
using DoozyUI;

public class MountUpgrade : MonoBase {

	public RaritySpritesResource raritySpritesRes;
	public Image mountPortrait;


	public GameObject StatsBoxPrefab;
	public GridLayoutGroup StatsGrid;

	/// <summary>
	/// Maps each stat descriptor to its current value, as sent in the notification.
	/// </summary>
	Dictionary <MountInfoResource.Item, int> upgradeStats;
	string mountname;

	public GameObject RarityBorder;
	public GameObject LevelBox;

	public MountDetailsStatsBox statsBox;
	public List<GameObject> entries = new List<GameObject> ();

	protected override void Start(){
	
		base.Start ();

		AddListener ("UpgradePopUpInfo", UpgradePopUpInfo);

	}


	private void UpgradePopUpInfo(EventInfo info){
		Debug.Log ("UpgradePopUpInfo : UpgradePopUpInfo");

		// Payload: 0 is the mount name, 1 the stat dictionary, 2 the rarity as a double, and an
		// optional 3 a stats box to copy.
		mountname = info.Get<string>(0);
		upgradeStats = info.Get<Dictionary<MountInfoResource.Item, int>>(1);

		if (info.Count > 3) {
		
			MountDetailsStatsBox mdsb = info.Get<MountDetailsStatsBox> (3);

			statsBox.CopyStatsBox (mdsb);
		}
			
		IconResource.Item mountIcon = IconResourceContainer.Get.GetItem (mountname, "mounts");

		double mountRarity = info.Get<double>(2);
		RaritySpritesResource.Item rarityItem = null;
		// Rarity 1 maps to Common and 0.4 to Rare. Every other value, including 0.2, falls through
		// to Mythic.
		if (mountRarity == 1) {
			rarityItem = raritySpritesRes.Get ("Common");
		} else if (mountRarity == 0.4) {

			rarityItem = raritySpritesRes.Get ("Rare");
		
		} else {
		
			rarityItem = raritySpritesRes.Get ("Mythic");
		}

		if (rarityItem != null && LevelBox != null) {
			
			LevelBox.GetComponent<Image> ().sprite = rarityItem.plateSprite;
		}

		upgradedStats ();
	}


	private void upgradedStats(){

		if (StatsBoxPrefab.activeSelf != true)
			StatsBoxPrefab.SetActive (true);

		// Rows from the previous pop-up are destroyed before the new set is built.
		for (int i = 0; i < entries.Count; i++) {
			
			Destroy (entries [i]);
			
		}
		entries.Clear ();
		
		foreach (KeyValuePair<MountInfoResource.Item, int> kvp in upgradeStats) {
			addEntry (kvp.Key, kvp.Value, entries); 
		}
		
		if (StatsBoxPrefab.activeSelf == true)
			StatsBoxPrefab.SetActive (false);
		

	}


	private void addEntry(MountInfoResource.Item stat, int val, List<GameObject> entries){

		GameObject statBox;
		statBox = Instantiate (StatsBoxPrefab);

		statBox.transform.SetParent (StatsGrid.transform);
		statBox.transform.localScale = new Vector3 (1, 1, 1);

		
		statBox.GetComponent<MountStatsData> ().statIcon.sprite = stat.image;
		statBox.GetComponent<MountStatsData> ().statNameString = ScriptLocalization.Get (stat.translateKey);
		statBox.GetComponent<MountStatsData> ().statRatingString = val.ToString ();
		
		// Dragon's active damage is shown per second and its mount damage as a maximum, so a value
		// of 40 becomes "40 / sec" or "40 max".
		if (mountname.Equals ("Dragon") & stat.name.Equals ("damage") & stat.type.Equals ("active")) {
			string someString = val.ToString ();
			someString = someString + " / sec";
			statBox.GetComponent<MountStatsData> ().statRatingString = someString;
		}
		
		
		if (mountname.Equals ("Dragon") & stat.name.Equals ("damage") & stat.type.Equals ("mount")) {
			string someString = val.ToString ();
			someString = someString + " max";
			statBox.GetComponent<MountStatsData> ().statRatingString = someString;
		}

		// Growth from mountStatLevelGrowth is rounded up, so a growth of 3.2 is shown as "+4".
		double levelGrowth = Mathf.Ceil((float)MountModule.mountStatLevelGrowth(val, MetaCloud.GetMountModuleInfo().levelFactor));
		string someXPString = "+";
		someXPString = someXPString + levelGrowth.ToString ();
		statBox.GetComponent<MountStatsData> ().statXPAddString = someXPString;

	


		entries.Add (statBox);

	}



	private void disableSelf(){
		gameObject.GetComponent<UIElement> ().Hide (false);

		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial") {
			// In the tutorial, closing the pop-up tells all PlayMaker state machines to move to
			// the next step.
			PlayMakerFSM.BroadcastEvent ("NextStep");
		}
	}


}
