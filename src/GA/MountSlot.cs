/*
 * Drives one tile in the mount collection grid. MountSlotManager creates the tile and sets
 * mountType, unowned, detailsPanel and the parsed level data; Start then loads the owned MountItem
 * from PlayerCloud, reads the new-tag state, shows the equipped battle consumable and fills the
 * visuals through Init. Owned tiles show a rarity frame, a level and a level-up arrow. Unowned
 * tiles show a disabled frame and, while the player's free_for_all prestige rank is below the
 * mount's division, an unlock hint. UPDATE_ITEM re-runs Init for the matching mount,
 * CHANGE_MOUNTSLOT_EQUIP swaps the equipped icon, and clicking forwards the mount type to the
 * details panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GA;
using System;
using System.Globalization;
using DoozyUI;
using Prirofen.Gamesparks;
using Prirofen.Gamesparks.Modules.Inventory;
using GA.Modules.Currency;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GA.Modules.Mount;
using GA.LitJson;
using DarkTonic.MasterAudio;
using I2.Loc;
using DarkArtsStudios.ScreenshotCreator;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Fyber;
using GameSparksRT;
using Com.QuaraNix;
using Db = GA.Db;

public class MountSlot : MonoBase {

	[HideInInspector]public MountStatsScreen PopUpMountStats;
	[HideInInspector]public MountPopUp PopUpMount;
	[HideInInspector]public EquipSlotManager EquipSlotManager;
	public IconImage mountIconImage;
	public Button StatsButton;
	public GameObject UnlockContainer;
	public Text UnlockDivisionText;
	public IconImage UnlockDivisionIcon;
	public bool isNew = false;
	public bool unowned = false;
	public string mountType;
	public Image RarityFrame;
	public Image LevelBox;
	public Text MountLevel;
	public UIElement LvlUpArrow;
	public GameObject newObj;
	public GameObject equipBox;
	public Image equipIconImage;


	/// <summary>
	/// Index id of the consumable shown in equipBox. It is read from the loadout at start and
	/// replaced by each matching equip notification; id 0 shows the default icon.
	/// </summary>
	public int equippedConsumableID;

	public RaritySpritesResource raritySpritesRes;

	/// <summary>
	/// Stays null for unowned slots, which makes both notification handlers ignore them.
	/// </summary>
	private MountItem mount;
	private MountData mountData;
	// set by mountslotmanager through setMountLevelData
	private MountLevelDataConverted mountLevelData;

	//assigned by MountSlotManager
	public MountDetailsPanel detailsPanel;

	public MountItem GetMountItem(){

		return mount;
	}

	protected override void Start ()
	{
		base.Start ();
		// Tutorial tiles skip all loading and listener registration; their tutorial click handlers
		// fetch the mount themselves.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial"){

			return;
		}

		// A slot with no type set stays blank and registers no listeners.
		if (string.IsNullOrEmpty(mountType))
			return;
		
		// mountType must name a Db.MountType member, because Enum.Parse throws otherwise.
		if (unowned == false)
			mount = PlayerCloud.GetMountItem ((Db.MountType)Enum.Parse(typeof(Db.MountType), mountType));
		
		newCheck ();

		InitializeEquip (unowned);
		// For unowned slots mount is null here. Init tolerates that because its unowned branch
		// returns before reading it.
		Init (mount);

		AddListener ("UPDATE_ITEM", NotificaitonUpdate);
		AddListener ("CHANGE_MOUNTSLOT_EQUIP", NotificationEquip);


	}

	/// <summary>
	/// Turns the string-valued level record into numbers. Every float uses the invariant culture,
	/// so "1.5" parses the same on devices that use comma decimals. A null or malformed field
	/// throws, unlike the skill values below, which fall back to 0.
	/// </summary>
	public static MountLevelDataConverted convertMountLevelData(MountLevelData mld){
		MountLevelDataConverted mldConv = new MountLevelDataConverted ();
		mldConv.attack_speed = float.Parse (mld.attack_speed, CultureInfo.InvariantCulture);
		mldConv.name = mld.name;
		mldConv.group = mld.group;
		mldConv.rotate_speed = float.Parse (mld.rotate_speed, CultureInfo.InvariantCulture);
		mldConv.body_width = float.Parse (mld.body_width, CultureInfo.InvariantCulture);
		mldConv.hp = float.Parse (mld.hp, CultureInfo.InvariantCulture);
		mldConv.damage =  float.Parse (mld.damage, CultureInfo.InvariantCulture);
		mldConv.attack_angle = float.Parse (mld.attack_angle, CultureInfo.InvariantCulture);
		mldConv.range = float.Parse (mld.range, CultureInfo.InvariantCulture);
		mldConv.attack_as_fraction = bool.Parse (mld.attack_as_fraction);
		mldConv.ability_format = mld.ability_format;
		mldConv.move_speed = float.Parse (mld.move_speed, CultureInfo.InvariantCulture);
		// Output skills keep the input order and count.
		mldConv.skills = new SkillLevelDataConverted[mld.skills.Length];

		for (int i = 0; i < mld.skills.Length; i++) {
			
			mldConv.skills[i] = convertSkill(mld.skills[i]);
		
		}
		
		return mldConv;
	}

	public void setMountLevelData(GA.MountLevelData mld){
		mountLevelData = convertMountLevelData (mld);
	}

	private static SkillLevelDataConverted convertSkill(SkillLevelData sld){
	
		SkillLevelDataConverted skldConv = new SkillLevelDataConverted ();
		skldConv.id = sld.id;
		// A value that does not parse becomes 0 instead of throwing, so one bad skill entry does
		// not stop the whole conversion.
		if (float.TryParse (sld.damage, NumberStyles.Float, CultureInfo.InvariantCulture, out skldConv.damage) == false) {
		
			skldConv.damage = 0;
		}

		if (float.TryParse (sld.cool_down, NumberStyles.Float, CultureInfo.InvariantCulture, out skldConv.cool_down) == false) {
		
			skldConv.cool_down = 0;
		}

		return skldConv;
	}

	// notification init
	private void NotificaitonUpdate( EventInfo info)
	{
		// Payload index 0 is the updated MountItem. Only an item with the same type as this tile's
		// owned mount refreshes it.
		MountItem newItem = info.Count > 0 ? info.Get<MountItem>(0) : null;

		if (mount == null)
			return;

		if(newItem == null || newItem.type != mount.type)
			return;
		
		Init(newItem);
	}

	private void NotificationEquip(EventInfo info)
	{
		// Payload is (mount type string, consumable index id). A missing id (-1) or a different
		// mount type leaves the tile alone.
		string type = info.Count > 0 ? info.Get<string>(0) : null;
		int newEquipItem = info.Count > 1 ? info.Get<int>(1) : -1;

		if (newEquipItem == -1)
			return;

		if (mount == null)
			return;

		if(type == null || type.Equals(mount.type) == false)
			return;
		
		UpdateEquip(newEquipItem);
	}

	private void newCheck(){
		// Reads the new-item tag for this mount type from the tags_mounts group.
		isNew = NewTagger.HasTag ("tags_mounts", mountType);
	}

	private void buttonState(){

		if (unowned) {
			// A mount is locked while the free_for_all prestige rank is below its division id. For
			// example, rank 2 against division 3 disables the stats button.
			if (PlayerCloud.GetPrestigeCurrentRank ("free_for_all") < (int)GA.MetaCloud.GetDivisionID (mountType)) {
				StatsButton.interactable = false;
			} else {
				StatsButton.interactable = true;
			}
		}
	}

	/// <summary>
	/// For owned slots the passed item is used only for its type. The item is re-read from
	/// PlayerCloud, so the tile shows PlayerCloud's current level and xp.
	/// </summary>
	public void Init (MountItem mount)
	{
		if (unowned == false)
			mount = PlayerCloud.GetMountItem ((Db.MountType)Enum.Parse(typeof(Db.MountType), mount.type));

		this.mount = mount;

		mountIconImage.Init (mountType, string.Empty, unowned);
		UnlockContainer.SetActive (false);

		if (unowned) {
			LvlUpArrow.gameObject.SetActive (false);
			LevelBox.enabled = false;
			MountLevel.text = string.Empty;
			RarityFrame.sprite = raritySpritesRes.Get ("Disabled").borderSprite;

			if (PlayerCloud.GetPrestigeCurrentRank ("free_for_all") < (int)GA.MetaCloud.GetDivisionID (mountType)) {
				UnlockContainer.SetActive (true);
				// Division ids are zero-based here, so id 2 is shown as division 3 and loads the
				// icon division_3.
				UnlockDivisionText.text = string.Format (ScriptLocalization.Get ("beasts/collection_unlock_div"), GA.MetaCloud.GetDivisionID (mountType) + 1);
				UnlockDivisionIcon.Init ("division_" + (GA.MetaCloud.GetDivisionID (mountType) + 1), false);
				// Division numbers above 10 replace the unlock text with the coming-soon string;
				// the icon set above stays.
				if((int)GA.MetaCloud.GetDivisionID (mountType) + 1 > 10){
					UnlockDivisionText.text = ScriptLocalization.Get( "beasts/collection_coming_soon");
				}
			}

			return;
		}
	
		RaritySpritesResource.Item rarityItem = null;
		// Rarity 1 maps to Common, 0.4 to Rare and 0.2 to Mythic. Any other value leaves the frame
		// and level plate sprites as they were.
		if (mount.rarity == 1) {
			rarityItem = raritySpritesRes.Get ("Common");
		} else if (mount.rarity == 0.4) {
			rarityItem = raritySpritesRes.Get ("Rare");
		} else if (mount.rarity == 0.2) {
			rarityItem = raritySpritesRes.Get ("Mythic");
		}

		if (rarityItem != null) {
			
			RarityFrame.sprite = rarityItem.borderSprite;
			LevelBox.sprite = rarityItem.plateSprite;
		}


		mountIconImage.GetComponent<Image> ().enabled = true;
		RarityFrame.GetComponent<Image> ().enabled = true;
		LevelBox.enabled = true;

		// Levels are stored zero-based, so level 0 is displayed as 1.
		MountLevel.text = (mount.level + 1).ToString ();

		// Only displayed levels below 12 can show the arrow. It appears when the xp earned inside
		// the current level reaches the cards needed. For example, xp 50 with 40 at the level
		// start and 8 needed gives 10 >= 8, so the arrow shows.
		if (mount.level + 1 < 12) {
			bool upgrade = (mount.xp - MetaCloud.GetMountTotalXPAtLevel (mount.level) >= MetaCloud.MountCardsToLevelUp (mount.level));
		
			LvlUpArrow.gameObject.SetActive (upgrade);

		} else {

			LvlUpArrow.gameObject.SetActive (false);
		
		}

	}

	private void InitializeEquip(bool unowned){
		
		// Unowned mounts have no loadout, so the equip box is hidden and the inventory is not
		// read.
		if (unowned == true) {
			equipBox.SetActive (false);
			return;
		} else {

			equipBox.SetActive (true);
			
		}
		
		// The mount's enum value serves as its loadout id. GetEquipedBattleConsumable returns a
		// placeholder with index 0 when nothing is equipped, so IndexId can always be read.
		InventoryItem equippedConsumable = ConsumableModule.GetEquipedBattleConsumable((int)Enum.Parse (typeof(GA.Db.MountType), mountType));
		// Looking up by index returns a fresh default item instead of null when no table row
		// matches, so the icon lookup below then runs on that item's itemId.
		ConsumableBattleItem iitem = ConsumableModule.GetInfoItem (equippedConsumable.IndexId);
		
		if (iitem != null) {
			IconResource.Item icon = IconResourceContainer.Get.GetItem (iitem.itemId);
			
			if (icon != null) {
				equipIconImage.gameObject.SetActive(true);
				equipIconImage.sprite = icon.buttonSprite;
			} else {
				equipIconImage.gameObject.SetActive(false);
			}
			
		}
		
		if (iitem != null) {
			equippedConsumableID = iitem.id;		
		}
		
	}

	private void UpdateEquip(int itemID){

		ConsumableBattleItem iitem = ConsumableModule.GetInfoItem (itemID);
		
		IconResource.Item ico = null;
		// Index 0 means no consumable and shows the default_item icon. Any other id takes its icon
		// from its consumable table entry.
		if (itemID == 0) {
			ico = IconResourceContainer.Get.GetItem ("default_item");			
		}else{
			ico = IconResourceContainer.Get.GetItem (iitem.itemId);	
		}

		if (ico != null) {
			equipIconImage.gameObject.SetActive(true);
			equipIconImage.sprite = ico.buttonSprite;		
		} else {
			equipIconImage.gameObject.SetActive(false);
		}

		equippedConsumableID = itemID;

	}

	//for editor set up 
	public void OnClick(){
		// Opening a tile clears its new marker before the details panel takes over.
		newObj.SetActive (false);

		if (unowned) {
			// Unowned mounts go to a separate panel call that needs only the type.
			detailsPanel.SetUnownedMount (mountType);
		} else {
			detailsPanel.SetMount (mountType);
		}
	}

	public void OnClick_TutorialBear(){
		// Tutorial variant. It loads this slot's mount and the Bear level data directly, because
		// Start skipped loading in the Tutorial scene.
		GA.MountLevelData mld = GA.PlayerCloud.getMountLevelData ("Bear");
		mount = GA.PlayerCloud.GetMountItem ((Db.MountType)Enum.Parse(typeof(Db.MountType), mountType));		
		setMountLevelData (mld);
		detailsPanel.SetMount (mountType);
	}

	public void OnClick_TutorialHog(){
		// The hog tile uses the Boar level data record. It forces level 0 and xp 2 on the fetched
		// mount item before showing details.
		GA.MountLevelData mld = GA.PlayerCloud.getMountLevelData ("Boar");
		mount = GA.PlayerCloud.GetMountItem ((Db.MountType)Enum.Parse(typeof(Db.MountType), mountType));
		mount.level = 0;
		mount.xp = 2;
		print ("SETTING HOG STATS!");
		setMountLevelData (mld);
		detailsPanel.SetMount (mountType);
	}

}
