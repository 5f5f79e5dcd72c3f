/*
 * Builds the garage grid of battle-consumable slots for one mount by cloning a template object,
 * and commits the loadout when the popup completes. Init gathers the player's owned consumables,
 * the full skill-item list and the equipped item, destroys old slots, then fills the grid in a
 * fixed order: owned items, unowned items the player's division allows, and unowned items above
 * that division. Each clone's overlay objects are copied into shared fields by
 * setEquipGameObjectRefs straight after instantiation and toggled before the next clone replaces
 * them.
 */
using System.Collections.Generic;
using DarkArtsStudios.Utilities;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GA;
using GA.UI;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using Prirofen.Gamesparks.Modules.Inventory;

public class EquipSlotManager : MonoBase
{
	public PopupObserver PopupObserver;
	public int mountID;

	InventoryItem equippedItem;
	private List<GameObject> EquipSlotList = new List<GameObject>();
	public GameObject EquipSlotTemplatePrefab;
	public GridLayoutGroup EquipSlotGrid;
	public IconResource iconRes;
	public MountDetailsPanel detailsPanel;
	public PotionDetailsPanel potionPanel;

	List<SkillItemData> equipListMeta;
	List<InventoryItem> equipListPlayer;
	MountData thisMount;

	GameObject ItemAvailable;
	GameObject ItemOutOfStock;
	GameObject ItemLocked;

	protected override void Start()
	{
		base.Start();
		Init();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Init();
	}

	/// <summary>
	/// Runs from both Start and OnEnable, so the slots already in EquipSlotList are destroyed first
	/// to keep repeated runs from stacking duplicate slots. equippedItem must be non-null, since
	/// its IndexId and Value are read unguarded.
	/// </summary>
	public void Init()
	{
		if (PopupObserver != null)
		{
			PopupObserver.completeCallback = sendLoadoutToGameSparks;
		}

		// Listen for notifications on this object
		AddListener("EQUIP_TEXT", UpdateEquipText);

		equipListPlayer = ConsumableModule.GetBattleConsumables();
		equipListMeta = GA.MetaCloud.getSkillItemList();
		equippedItem = ConsumableModule.GetEquipedBattleConsumable(detailsPanel.getMountID());
		thisMount = GA.MetaCloud.getMountByID(mountID);

		// The template is switched on so every clone starts active, and switched off at the end so
		// the template itself does not show in the grid.
		if (!EquipSlotTemplatePrefab.activeSelf)
			EquipSlotTemplatePrefab.SetActive(true);

		for (int i = 0; i < EquipSlotList.Count; i++) {
			Destroy(EquipSlotList[i]);
		}
		EquipSlotList.Clear();

		setEquipTextbyID(equippedItem.IndexId, equippedItem.Value);
		potionPanel.SetText(null, 0, 0);

		displayOwnedEquips();
		displayUnownedEquips();
		displayOutOfDivisionEquips();

		EquipSlotTemplatePrefab.SetActive(false);
	}

	void UpdateEquipText(EventInfo info)
	{
		// The event is expected to carry two ints, a type and an index; -1 marks a missing value
		// and ends the handler.
		int typeFlag = info.Count > 0 ? info.Get<int>(0) : -1;
		int indexFlag = info.Count > 0 ? info.Get<int>(1) : -1;
		if (typeFlag == -1 || indexFlag == -1) {
			return;
		}

		setEquipTextbyID(typeFlag, indexFlag);
	}

	void setEquipTextbyID(int index, int quantity) 
	{

		ConsumableBattleItem item = ConsumableModule.GetInfoItem(index);

		SkillData skill = null;
		if (!(item == null || item.id == 0)) {
			skill = GA.MetaCloud.getSkillByID(item.skill_id);
		}
	}

	public void sendLoadoutToGameSparks()
	{
		ConsumableModule.CommitLoadout();
	}

	public void displayOwnedEquips()
	{
		foreach (InventoryItem equip in equipListPlayer)
		{
			ConsumableBattleItem potion =  ConsumableModule.GetInfoItem(equip.IndexId);

			GameObject newObject = GameObject.Instantiate(EquipSlotTemplatePrefab);
			setEquipGameObjectRefs(newObject);
			ItemAvailable.SetActive(true);
			ItemOutOfStock.SetActive(false);
			ItemLocked.SetActive(false);
			EquipSlotList.Add(newObject);
			newObject.GetComponent<EquipState>().Init(iconRes, potion, equip, equippedItem, false, detailsPanel, potionPanel);
			newObject.transform.SetParent(EquipSlotGrid.transform);
			newObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	void displayUnownedEquips()
	{
		foreach (SkillItemData equip in equipListMeta)
		{
			int i = -1;

			// Check if player owns item.  if so, skip
			i = equipListPlayer.FindIndex(x => x.IndexId.Equals(equip.id));
			if (i != -1)
			{
				continue;
			}

			ConsumableBattleItem potion = ConsumableModule.GetInfoItem(equip.id);

			// Rank plus one is compared with the item's numeric min_division: with rank 2, an item
			// needing "3" is shown here, while one needing "4" goes to displayOutOfDivisionEquips.
			// int.Parse throws if min_division is not a number.
			if (PlayerCloud.GetPrestigeCurrentRank("free_for_all") + 1 >= int.Parse(equip.min_division))
			{
				GameObject newObject = GameObject.Instantiate(EquipSlotTemplatePrefab);
				setEquipGameObjectRefs(newObject);
				ItemAvailable.SetActive(false);
				ItemOutOfStock.SetActive(true);
				ItemLocked.SetActive(false);
				EquipSlotList.Add(newObject);
				// Passing a null owned item and true for unowned makes EquipState set only the
				// out-of-stock image.
				newObject.GetComponent<EquipState>().Init(iconRes, potion, null, equippedItem, true, detailsPanel, potionPanel);
				newObject.transform.SetParent(EquipSlotGrid.transform);
				newObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}


		}//end foreach
	}

	void displayOutOfDivisionEquips()
	{
		foreach (SkillItemData equip in equipListMeta)
		{
			int i = -1;
	
			// Check if player owns item.  if so, skip
			i = equipListPlayer.FindIndex(x => x.IndexId.Equals(equip.id));
			if (i != -1)
			{
				continue;
			}
	
			// The inverse of the check in displayUnownedEquips, so each unowned item lands in
			// exactly one of the two groups.
			if (PlayerCloud.GetPrestigeCurrentRank("free_for_all") + 1 < int.Parse(equip.min_division))
			{
				GameObject newObject = GameObject.Instantiate(EquipSlotTemplatePrefab);
				setEquipGameObjectRefs(newObject);
				ItemAvailable.SetActive(false);
				ItemOutOfStock.SetActive(false);
				ItemLocked.SetActive(true);
				EquipSlotList.Add(newObject);
				newObject.transform.SetParent(EquipSlotGrid.transform);
				newObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}//end foreach
	}

	/// <summary>
	/// Overwrites the shared overlay fields with those of the given clone; callers toggle them
	/// before instantiating the next slot.
	/// </summary>
	void setEquipGameObjectRefs(GameObject thisObject)
	{
		ItemAvailable = thisObject.GetComponent<EquipState>().ItemAvailable;
		ItemOutOfStock = thisObject.GetComponent<EquipState>().ItemOutOfStock;
		ItemLocked = thisObject.GetComponent<EquipState>().ItemLocked;
	}
}
