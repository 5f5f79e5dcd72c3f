/*
 * Builds the mount collection grid by cloning a template MountSlot for each mount. Owned mounts
 * come first, then unowned mounts whose division the player's free_for_all rank already reaches,
 * then the still locked ones. Init destroys any previous clones, rebuilds the grid from
 * PlayerCloud, and opens the first tile's details after half a second. Each clone receives its
 * type, ownership flag, details panel and level data before its own Start runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GA;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using I2.Loc;
using UnityEngine.UI;
using GA.Modules.Currency;
using Prirofen.Gamesparks.Modules.Inventory;
using GA.Modules;
using GA.Modules.Mount;
using UnityEngine.Purchasing;
using BadWordFilter;

public class MountSlotManager : MonoBehaviour {


	/// <summary>
	/// Owned mounts keyed by mount name, as returned by PlayerCloud.
	/// </summary>
	Dictionary<string, System.Object> mountList;
	public GameObject MountSlotTemplatePrefab;
	public GridLayoutGroup mountSlotGrid;
	public Text BeastsTab;

	List<GameObject> MountSlotList = new List<GameObject> ();

	public IconResource iconRes;

	public MountDetailsPanel mountDetails;

	void Start(){
		BeastsTab.text = ScriptLocalization.Get ("collections_stats/tab_mount");
	}

	public void Init(){

		mountList = PlayerCloud.GetMountsDictionary ();

		// The template is active only while cloning, so the clones start active; it is hidden
		// again at the end.
		if (MountSlotTemplatePrefab.activeSelf != true)
			MountSlotTemplatePrefab.SetActive (true);

		for (int i = 0; i < MountSlotList.Count; i++) {
			
			Destroy (MountSlotList [i]);
			
		}
		MountSlotList.Clear ();

		DisplayAllSlots ();

		// Invoke delays the click by half a second. This indexes the first slot, so at least one
		// slot must exist.
		MountSlotList[0].GetComponent<MountSlot>().Invoke("OnClick",.5f);


			MountSlotTemplatePrefab.SetActive (false);



	}


	private void DisplayAllSlots(){


		foreach (KeyValuePair<string, System.Object> mount in mountList) {


			// Level data is matched by name against the owned mount's key.
			GA.MountLevelData levelData = GA.PlayerCloud.mdo.Find (x => x.name == mount.Key);
			InstantiateSlot (levelData, false);

		}
	

			foreach (GA.MountLevelData mld in PlayerCloud.mdo) {
				// Mounts with no owned item count as unowned.
				if (PlayerCloud.GetMountItem (mld.name) == null) {
					if(PlayerCloud.GetPrestigeCurrentRank("free_for_all") >= (int)MetaCloud.GetDivisionID (mld.name)) {
						InstantiateSlot (mld, true);
					}
				}

			}


			foreach (GA.MountLevelData mld2 in PlayerCloud.mdo) {
				if (PlayerCloud.GetMountItem (mld2.name) == null) {
					if(PlayerCloud.GetPrestigeCurrentRank("free_for_all") < (int)MetaCloud.GetDivisionID (mld2.name)) {
						InstantiateSlot (mld2, true);
					}
					
				}
				
			}

	}


	private void InstantiateSlot(GA.MountLevelData mountLevelData, bool unowned){
	
			GameObject newSlot = (GameObject)Instantiate (MountSlotTemplatePrefab);		
			MountSlotList.Add (newSlot);
			MountSlot newSlotComp = newSlot.GetComponent<MountSlot> ();

		newSlotComp.detailsPanel = mountDetails;
			
			newSlotComp.unowned = unowned;
			
			newSlotComp.mountType = mountLevelData.name;
			// Parenting to the grid lets the layout position the tile; the scale is reset to 1
			// after reparenting.
			newSlot.transform.SetParent (mountSlotGrid.transform);
			newSlot.transform.localScale = new Vector3 (1,1,1);

			// Start is not called during Instantiate, so these fields are set before the slot's
			// Start reads them.
			newSlotComp.setMountLevelData (mountLevelData);
			
				



	}

}
