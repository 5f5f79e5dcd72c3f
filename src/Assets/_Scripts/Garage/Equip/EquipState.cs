/*
 * Drives one consumable slot in the equip grid: Init fills the owned or out-of-stock overlay from
 * the potion data and icon list, a click equips the potion through the mount details panel, and a
 * SLOT_UNEQUIP notification clears the equipped marker when its index matches this slot's potion
 * id.
 */
using GA;
using UnityEngine;
using UnityEngine.UI;
using Prirofen.Gamesparks.Modules.Inventory;

public class EquipState : MonoBase
{
	public GameObject ItemAvailable;
	public Image IA_ItemImage;
	public Image IA_Border;
	public GameObject IA_EquippedText;
	public Text IA_QuantityNumber;
	public GameObject SelectedItem;

	public GameObject ItemOutOfStock;
	public Image OOS_ItemImage;
	public GameObject OOS_Border;

	public GameObject ItemLocked;

	private MountDetailsPanel detailsPanel;
	private PotionDetailsPanel potionPanel;
	private string potionString;
	private int potionNumber;
	private float potionDuration;

	private int myIndex;

	/// <summary>
	/// Ignores events with no index or meant for another slot, so one broadcast unequips only the
	/// slot whose myIndex equals the sent id.
	/// </summary>
	private void NotificationUnequip(EventInfo info)
	{
		int sentIndex = info.Count > 0 ? info.Get<int>(0) : -1;
		if (sentIndex == -1) {
			return;
		}

		if (sentIndex != myIndex) {
			return;
		}

		IA_EquippedText.SetActive(false);
		SelectedItem.SetActive(false);
	}

	public void Init(IconResource iconRes, ConsumableBattleItem potion, InventoryItem equip, InventoryItem equippedItem, bool unowned, MountDetailsPanel panel, PotionDetailsPanel potionPanel)
	{
		AddListener("SLOT_UNEQUIP", NotificationUnequip);

		detailsPanel = panel;
		this.potionPanel = potionPanel;

		// With a null potion, myIndex keeps its previous value; both branches below read
		// potion.itemId, so they need a non-null potion.
		if (potion != null) {
			myIndex = potion.id;
			potionString = potion.itemId;
		}

		// If user owns the item, display normally
		if (!unowned)
		{
			// Locate item image so we can set the correct icon 
			int indexFound = iconRes.iconResourceList.FindIndex(x => x.name.Equals(potion.itemId));
			if (indexFound != -1) {
				IA_ItemImage.sprite = iconRes.iconResourceList[indexFound].image;
			}

			// Set border based on rarity
			int imageIndex = iconRes.iconResourceList.FindIndex(x => x.name.Equals(potion.rarity));
			if (imageIndex != -1) {
				IA_Border.sprite = iconRes.iconResourceList[imageIndex].image;
			}

			IA_QuantityNumber.text = equip.Value.ToString();
			potionNumber = equip.Value;

			IA_EquippedText.GetComponentInChildren<Text>().text = LanguageTools.Translate("collections_stats/Item_Equipped", true, false, true);

			potionDuration = GA.SkillTable.GetData(potion.skill_id, 1).effect_duration;

			// If equipped
			if (equippedItem.IndexId == myIndex) {
				IA_EquippedText.SetActive(true);
				SelectedItem.SetActive(true);

				potionPanel.SetText(potionString, potionNumber, potionDuration);
			} else {
				IA_EquippedText.SetActive(false);
				SelectedItem.SetActive(false);
			}
		} else {

			// Locate primary image in the `iconRes` object
			int indexFound = iconRes.iconResourceList.FindIndex(x => x.name.Equals(potion.itemId));
			if (indexFound != -1) {
				OOS_ItemImage.sprite = iconRes.iconResourceList[indexFound].image;
			}
		}
	}

	public void onClick()
	{
		// Needs a positive quantity, which only the owned branch of Init sets, and the details
		// panel accepting the equip; otherwise the slot stays unmarked.
		if (potionNumber > 0 && detailsPanel.equipConsumable(myIndex))
		{
			IA_EquippedText.SetActive(true);
			SelectedItem.SetActive(true);
			potionPanel.SetText(potionString, potionNumber, potionDuration);
		}
	}
	
	public void OnClick_Tutorial()
	{
		IA_EquippedText.SetActive(true);
		SelectedItem.SetActive(true);
		potionPanel = TutorialManager.Instance.GetPotionDetailsPanel();
		// Uses fixed potion values and the tutorial's own details panel instead of those given to
		// Init.
		potionPanel.SetText("damage_potion", 5, 10f);
	}

	public void onClickUnowned()
	{
		
	}
}
