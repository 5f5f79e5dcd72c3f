/*
 * Drives a Unity panel that shows one mount's details: name, role, rarity, level progress, upgrade
 * cost, equipped consumable, stat entries, a stat grid and a 3D model. Start must run first,
 * because it builds the sprite lookup and creates one hidden model per mount type. SetMount
 * (owned) or SetUnownedMount (locked) then fills the widgets from PlayerCloud and MetaCloud data
 * and shows only the chosen model. Both record mountItem, mountNameString and mountID, which the
 * later consumable, tooltip and upgrade handlers read. An upgrade sends a GameSparks event, stores
 * the returned mount data in PlayerCloud and redraws through SetMount at the end of the frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GA.Modules.Mount;
using GA;

using Prirofen.Gamesparks.Modules.Inventory;
using Db = GA.Db;

public class MountDetailsPanel : MonoBehaviour
{
	/// <summary>
	/// Inspector-set entry that pairs a mount name with its image and ability icons; Start copies
	/// each entry into mountImagesByName under that name.
	/// </summary>
	[System.Serializable]
	public class NameImagePair
	{
		public string name;
		public Sprite image;
		public Sprite primaryAbility;
        public Sprite secondaryAbility;
	}

	/// <summary>
	/// Runtime copy of a NameImagePair without its name, stored as the value in mountImagesByName.
	/// </summary>
	public class MountImages
	{
		public Sprite image;
        public Sprite primaryAbility;
        public Sprite secondaryAbility;
    }

	public string mountNameString;
    /// <summary>
    /// The player's item for the displayed mount; when it is null, the rarity, upgrade and
    /// button-state steps skip their item-dependent parts.
    /// </summary>
    private GA.MountItem mountItem;
    /// <summary>
    /// MetaCloud id of the displayed mount; SetMount compares it with the previous value to decide
    /// whether stat entries are reset, and the consumable methods equip by it.
    /// </summary>
    private int mountID;

	public Text mountName;
	public Text mountLevel;
	public Text mountRarity;

    public Text mountArchetype;

    public Image mountRarityChip;
	public Image mountRarityBanner;
    public Image mountArchetypeSymbol;

	public Image mountImage;
    public Image primaryAbilityImage;
    public Image secondaryAbilityImage;

    public Image equipImage;

    /// <summary>
    /// Role sprites, chosen in FillStatsInformation by the mount's group string.
    /// </summary>
    public Sprite DPS;
    public Sprite Tank;
    public Sprite Mage;
    public Sprite Assassin;

    [Header("Stats Box")]
	public MountDetailsStatsBox statsBox;

	public MountDetailsStatsBoxEntry hpStatEntry;
	public MountDetailsStatsBoxEntry damageStatEntry;
	public MountDetailsStatsBoxEntry attackSpeedStatEntry;
	public MountDetailsStatsBoxEntry moveSpeedStatEntry;
	public MountDetailsStatsBoxEntry cooldownStatEntry;
	public MountDetailsStatsBoxEntry abilityStatEntry;

    public Sprite poisonIcon;
    public Sprite abilityIcon;

	[Space]
	public Text upgradeBarText;
	public GA.UI.MountXPSlider upgradeBar;

	public Slider LevelSlider;
    public Image ExpBarFill;
    public Image ExpBarCap;

    public Text goldToUpgrade;
	public Text upgradeLabelText;
	public Button upgradeMount;
	public Button upgradeMountWhenDisabled;
    /// <summary>
    /// GameObjects that are destroyed and cleared each time populateStatsGrid runs.
    /// </summary>
    public List<GameObject> entries = new List<GameObject>();
    public GameObject upgradeMountMaxDisable;

	public Transform modelContainer;
	public SpinModelOnSwipe spinModelController;

	public ModelResource modelResource;

	public NameImagePair[] mountImages;
    public GA.MountInfoResource mountRes;
    public RaritySpritesResource raritySpritesRes;

	/// <summary>
	/// Name-keyed lookups built in Start; SetMount, SetUnownedMount and FillStatsInformation index
	/// them directly, so a name missing from either throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, MountImages> mountImagesByName;
	private Dictionary<string, GameObject> mountModelByName;
	public GameObject[] lockedMountHideObjects;
	public GameObject lockedMountOverlay;
	public IconImage lockedMountUnlockDivisionIcon;
	public Text lockedMountUnlockText;
    /// <summary>
    /// Rebuilt by populateStatsGrid: upgradable stats mapped to their rounded display value, later
    /// posted by postUpgradeInfo.
    /// </summary>
    private Dictionary<GA.MountInfoResource.Item,int> upgradeStats;
    /// <summary>
    /// Level data from PlayerCloud, round-tripped through JSON into a generic dictionary so stats
    /// can be looked up by name string.
    /// </summary>
    private Dictionary<string, object> mountDict;
    public EquipSlotManager slotManager;
    public Sprite defaultPotion;
    /// <summary>
    /// Builds the lookups the Set methods index, so it must run before either of them is called.
    /// </summary>
    public void Start()
	{
		mountImagesByName = new Dictionary<string, MountImages>();
		// Add throws ArgumentException if two inspector entries share a name.
		foreach (var image in mountImages)
		{
			MountImages mountImage = new MountImages();
            mountImage.image = image.image;
            mountImage.primaryAbility = image.primaryAbility;
            mountImage.secondaryAbility = image.secondaryAbility;
            mountImagesByName.Add(image.name, mountImage);
		}

		mountModelByName = new Dictionary<string, GameObject>();
		// A model is created for every MountType name except None, but only if modelResource has
		// an item for it; types without one get no dictionary entry.
		string[] mounts = System.Enum.GetNames(typeof(GA.Db.MountType));
		foreach (string mount in mounts)
		{
			if (!mount.Equals("None"))
			{
				ModelResource.Item res = modelResource.Get(mount);
				if (res != null)
				{
					var go = Instantiate(res.prefab);
					RectTransform rt = go.GetComponent<RectTransform>();
					rt.SetParent(modelContainer);
					rt.localEulerAngles = Vector3.zero;
					rt.localPosition = res.adjustmentPosition;
					// The single scale factor from the resource becomes (s, s, s); for example,
					// 0.5 halves the model on all axes.
					rt.localScale = res.adjustmentScale * Vector3.one;
					mountModelByName.Add(mount, go);
					// Models start hidden; each Set method activates exactly one of them.
					go.SetActive(false);
				}
			}
		}

		// By default, shows the normal widgets and hides the locked overlay.
		SetLockedMountObjectStatus(false);
	}

	/// <summary>
	/// Sets the mount details tab with normal mount data
	/// </summary>
	/// <param name="mountType">String with display name for mount. If the name differs from this, change it here.</param>
	public void SetMount(string mountType)
	{
		// mountType must be an exact MountType enum name or Enum.Parse throws; the same string
		// selects the level data from PlayerCloud.mdo by name.
		SetLockedMountObjectStatus(false);
		GA.MountItem mountItem = (GA.PlayerCloud.GetMountItem((Db.MountType)System.Enum.Parse(typeof(GA.Db.MountType), mountType)));
		GA.MountLevelDataConverted mountData = (MountSlot.convertMountLevelData(GA.PlayerCloud.mdo.Find(x => x.name == mountType)));

		this.mountItem = mountItem;
        mountNameString = mountData.name;
        // Stat entries are reset only when a different mount is shown; when the same mount is
        // shown again, as UpdateDisplayAtEndOfFrame does after an upgrade, they keep their state
        // while Initialize receives the new values.
        int oldMountID = mountID;
        mountID = MetaCloud.getMountByName(mountNameString).id;
        if (oldMountID != mountID)
        {
            hpStatEntry.Reset();
            damageStatEntry.Reset();
            attackSpeedStatEntry.Reset();
            abilityStatEntry.Reset();
            moveSpeedStatEntry.Reset();
            cooldownStatEntry.Reset();
        }
        // The fill steps read the mountItem and mountNameString set above, so those assignments
        // must come first.
        FillStatsInformation(mountData);

		FillRarityInformation();

		FillUpgradeInformation();

        RefreshUpgradeButtonStatus();

        // Hides every model, then shows this mount's model without colorize; the locked view shows
        // it with colorize on.
        foreach (KeyValuePair<string, GameObject> entry in mountModelByName)
        {
            entry.Value.SetActive(false);
        }
        mountModelByName[mountData.name].SetActive(true);
        mountModelByName[mountData.name].GetComponent<MountModelDisplay>().SetColorize(false);

        if (spinModelController != null)
		{
			spinModelController.ResetRotation();
		}
        

        fillLocalizedText();
        populateStatsGrid();
    }
    

    /// <summary>
    /// Sets the mount details tab. Handles locked mounts
    /// </summary>
    /// <param name="mountType">String with display name for mount. If the name differs from this, change it here.</param>
    public void SetUnownedMount(string mountType)
	{
		// Shows the locked overlay and hides lockedMountHideObjects; the overlay is hidden again
		// below if the player's rank already reaches the unlock division.
		SetLockedMountObjectStatus(true);

		GA.MountItem mountItem = (GA.PlayerCloud.GetMountItem((Db.MountType)System.Enum.Parse(typeof(GA.Db.MountType), mountType)));
		GA.MountLevelDataConverted mountData = (MountSlot.convertMountLevelData(GA.PlayerCloud.mdo.Find(x => x.name == mountType)));
        this.mountItem = mountItem;
		mountNameString = mountData.name;
        mountID = MetaCloud.getMountByName(mountNameString).id;

		// Fills the name, ability icons, role and equip icon as the owned view does; SetUnknown
		// below then replaces the stat values it sets, and the rarity and upgrade fills are not
		// run.
		FillStatsInformation(mountData);

		mountRarity.text = string.Empty;

		// The player's prestige rank for free_for_all is compared with the mount's division id;
		// the text and icon show id + 1, so id 2 gives division 3 and icon key division_3.
		var rank = PlayerCloud.GetPrestigeCurrentRank("free_for_all");

		if (rank < MetaCloud.GetDivisionID(mountData.name))
		{
			lockedMountUnlockText.text = string.Format(I2.Loc.ScriptLocalization.Get("beasts/collection_unlock_div"), MetaCloud.GetDivisionID(mountType) + 1);
			lockedMountUnlockDivisionIcon.Init("division_" + (MetaCloud.GetDivisionID(mountType) + 1));
		}
        else
        {
            lockedMountOverlay.SetActive(false);
        }
        

		// Locked mounts show the Mythic banner, with ImageMaterialHelper's material applied to it
		// and to both ability icons; the owned path removes these materials.
		mountRarityBanner.sprite = raritySpritesRes.Get("Mythic").bannerSprite;
		mountRarityBanner.GetComponent<ImageMaterialHelper>().ApplyMaterial();
		primaryAbilityImage.GetComponent<ImageMaterialHelper>().ApplyMaterial();
		secondaryAbilityImage.GetComponent<ImageMaterialHelper>().ApplyMaterial();
		hpStatEntry.SetUnknown();
		damageStatEntry.SetUnknown();
		attackSpeedStatEntry.SetUnknown();
		abilityStatEntry.SetUnknown();
		moveSpeedStatEntry.SetUnknown();
		cooldownStatEntry.SetUnknown();

		foreach (KeyValuePair<string, GameObject> entry in mountModelByName)
		{
			entry.Value.SetActive(false);
		}
        mountModelByName[mountData.name].SetActive(true);
        mountModelByName[mountData.name].GetComponent<MountModelDisplay>().SetColorize(true);

        if (spinModelController != null)
		{
			spinModelController.ResetRotation();
		}

        
	}

	private void SetLockedMountObjectStatus(bool locked)
	{
		// The normal widgets and the overlay are always toggled opposite to each other.
		for (int i = 0; i < lockedMountHideObjects.Length; i++)
		{
			lockedMountHideObjects[i].SetActive(!locked);
		}

		lockedMountOverlay.SetActive(locked);
	}

	/// <summary>
	/// Fills labels, icons and stat entries from the converted level data; it uses mountNameString
	/// for the localized name and the consumable lookup, but md.name for the image lookup.
	/// </summary>
	private void FillStatsInformation(GA.MountLevelDataConverted md)
	{
        // The key is built from the lowercased name, so Dragon gives beasts/dragon_name; the
        // localized result is uppercased.
        mountName.text = (I2.Loc.ScriptLocalization.Get("beasts/" + mountNameString.ToLower() + "_name").ToUpper());
		primaryAbilityImage.sprite = mountImagesByName[md.name].primaryAbility;
		primaryAbilityImage.GetComponent<ImageMaterialHelper>().RemoveMaterial();
        secondaryAbilityImage.sprite = mountImagesByName[md.name].secondaryAbility;
        secondaryAbilityImage.GetComponent<ImageMaterialHelper>().RemoveMaterial();
        

        // The equipped consumable is looked up by the mount's enum value. If its info item is
        // null, the equip image is left as it was; if only the icon is missing, defaultPotion is
        // shown.
        InventoryItem ii = ConsumableModule.GetEquipedBattleConsumable((int)System.Enum.Parse(typeof(GA.Db.MountType), mountNameString));
        ConsumableBattleItem cbi = ConsumableModule.GetInfoItem(ii.IndexId);
        if (cbi != null)
        {
            GA.IconResource.Item tempItem = MonoSingleton<GA.IconResourceContainer>.Get.GetItem(cbi.itemId);
            if (tempItem != null)
            {
                equipImage.sprite = tempItem.buttonSprite;
            }
            else
            {
                equipImage.sprite = defaultPotion;
            }
        }
        
        // The role key uses the lowercased group, so Tank gives beasts/role_tank; a group other
        // than the four cases below keeps the previous symbol sprite.
        string role = "beasts/role_" + md.group.ToLower();
        mountArchetype.text = (I2.Loc.ScriptLocalization.Get(role).ToUpper());
        switch (md.group)
        {
            case "DPS":
                mountArchetypeSymbol.sprite = DPS;
                break;
            case "Assassin":
                mountArchetypeSymbol.sprite = Assassin;
                break;
            case "Mage":
                mountArchetypeSymbol.sprite = Mage;
                break;
            case "Tank":
                mountArchetypeSymbol.sprite = Tank;
                break;
        }


        hpStatEntry.Initialize(md.hp);
        damageStatEntry.Initialize(md.damage);
        attackSpeedStatEntry.Initialize(md.attack_speed);
        // Cooldown and most ability values below come from the first skill, so md.skills must have
        // at least one element.
        cooldownStatEntry.Initialize(md.skills[0].cool_down);
        moveSpeedStatEntry.Initialize(md.move_speed);

        // The duration format hides the ability entry and leaves it uninitialized. Poison and dps
        // read damage from fixed skill ids in MetaCloud rather than from this mount's skills.
        // Percentage adds a % suffix, and damage or any unknown format uses the first skill's
        // damage.
        abilityStatEntry.gameObject.SetActive(md.ability_format != "duration");
        switch (md.ability_format)
        {
            case "duration":
                break;
            case "poison":
                abilityStatEntry.Initialize(MetaCloud.getSkillByID(1).damage, string.Empty, I2.Loc.ScriptLocalization.Get("collections_stats/stats_poison"), poisonIcon);
                break;
            case "dps":
                abilityStatEntry.Initialize(MetaCloud.getSkillByID(24).damage, string.Empty, I2.Loc.ScriptLocalization.Get("collections_stats/stats_ability_damage"), abilityIcon);
                break;
            case "percentage":
                abilityStatEntry.Initialize(md.skills[0].damage, "%", I2.Loc.ScriptLocalization.Get("collections_stats/stats_ability_damage"), abilityIcon);
                break;
            case "damage":
            default:
                abilityStatEntry.Initialize(md.skills[0].damage, string.Empty, I2.Loc.ScriptLocalization.Get("collections_stats/stats_ability_damage"), abilityIcon);
                break;
        } 
	}

	private void FillRarityInformation()
	{
        // Without an item, the rarity text and sprites keep whatever was shown before.
        if (mountItem == null)
        {
            return;
        }

		RaritySpritesResource.Item itemValue = null;
		// Rarity is matched by exact equality against three values; any other value leaves
		// itemValue null, so neither the text nor the sprites change.
		if (mountItem.rarity == 1d)
		{
			itemValue = raritySpritesRes.Get("Common");
            mountRarity.text = (LanguageTools.Translate("collections_stats/rarity_common"));
		}
		else if (mountItem.rarity == 0.4)
		{
            itemValue = raritySpritesRes.Get("Rare");
            mountRarity.text = (LanguageTools.Translate("collections_stats/rarity_rare"));
        }
		else if (mountItem.rarity == 0.2)
		{
            itemValue = raritySpritesRes.Get("Mythic");
            mountRarity.text = (LanguageTools.Translate("collections_stats/rarity_mythic"));
        }
        

        if(itemValue != null)
        {
            mountRarityBanner.sprite = itemValue.bannerSprite;
            mountRarityBanner.GetComponent<ImageMaterialHelper>().RemoveMaterial();
            mountRarityChip.sprite = itemValue.plateSprite;
        }
	}

	private void FillUpgradeInformation()
	{
        if (mountItem == null)
        {
            return;
        }

        // The stored level is zero-based, so level 0 displays as .Lvl 1.
        mountLevel.text = ".Lvl " + (mountItem.level + 1);
        if (upgradeBar.textMax != null)
        {
            upgradeBar.textMax.gameObject.SetActive(false);
        }
        // A displayed level of 12 is treated as the cap: the slider is filled and the max label
        // replaces the progress text.
        if (mountItem.level + 1 == 12)
        {
            LevelSlider.value = 1f;
            upgradeBar.textProgress.gameObject.SetActive(false);
            if (upgradeBar.textMax != null)
            {
                upgradeBar.textMax.gameObject.SetActive(true);
            }
        }
        else
        {
            // Shows progress within the current level: xp above the total needed to reach this
            // level, divided by the cards needed for the next. For example, xp 130, a level total
            // of 100 and 60 cards to level give 30/60 = 0.5 and the text 30/60.
            LevelSlider.value = (float)((double)(mountItem.xp - MetaCloud.GetMountTotalXPAtLevel(mountItem.level)) / (double)MetaCloud.MountCardsToLevelUp(mountItem.level));
            upgradeBar.textProgress.gameObject.SetActive(true);
            upgradeBar.textProgress.text = (mountItem.xp - MetaCloud.GetMountTotalXPAtLevel(mountItem.level)).ToString() + "/" + MetaCloud.MountCardsToLevelUp(mountItem.level).ToString();
        }

        // A full slider, whether from the cap or from exactly enough xp, swaps the bar fill and
        // cap to their alternate sprites.
        if (LevelSlider.value == 1f)
        {
            ExpBarFill.sprite = IconResourceContainer.Get.GetItem("bar_exp_fill", "UI").alternateSprite;
            ExpBarCap.sprite = IconResourceContainer.Get.GetItem("bar_exp_cap", "UI").alternateSprite;
        }
        else
        {
            ExpBarFill.sprite = IconResourceContainer.Get.GetItem("bar_exp_fill", "UI").image;
            ExpBarCap.sprite = IconResourceContainer.Get.GetItem("bar_exp_cap", "UI").image;
        }
	}

	private void RefreshUpgradeButtonStatus()
	{
		// The button is enabled only when upgradeBar's slider is at its maximum and the mount is
		// owned or mountItem is null; the disabled-state button is shown whenever it is not
		// interactable.
		if ((upgradeBar.slider.value / upgradeBar.slider.maxValue) < 1f)
		{
			upgradeMount.interactable = false;
		}
		else
		{
			upgradeMount.interactable = true;
            if (mountItem != null && mountItem.owned == false)
            {
                upgradeMount.interactable = false;
            }
        }


        upgradeMountWhenDisabled.gameObject.SetActive(!upgradeMount.interactable);

		// An unowned mount shows ? as the cost. Below the cap, the gold cost turns red when the
		// Gold balance is lower than it and white otherwise. At the cap, upgradeMountMaxDisable is
		// hidden.
		if (mountItem != null)
        {
            if (mountItem.owned == false)
            {
                goldToUpgrade.text = "?";
            }
            else if (mountItem.level + 1 < 12)
            {
                upgradeMountMaxDisable.SetActive(true);
                goldToUpgrade.text = MetaCloud.GetMountGoldToLevelUp(mountItem.level, mountItem.rarityType).ToString();
                if (GA.PlayerCloud.GetCurrency("Gold") < MetaCloud.GetMountGoldToLevelUp(mountItem.level, mountItem.rarityType))
                {
                    goldToUpgrade.color = new Color(1f, 0.0f, 0.0f);
                }
                else
                {
                    goldToUpgrade.color = new Color(1f, 1.0f, 1.0f);
                }
            }
            else
            {
                upgradeMountMaxDisable.SetActive(false);
            }
        }
    }

    public void init()
    {

    }

    public int getMountID()
    {
        return mountID;
    }

    /// <summary>
    /// Returns false with no side effects when potionIndex is already equipped for mountID.
    /// Otherwise it equips the potion and posts the old index's unequip, the equip text with the
    /// new item's value, and the slot change. It then updates the equip icon if one exists and
    /// sends the loadout through slotManager.
    /// </summary>
    public bool equipConsumable(int potionIndex)
    {
        InventoryItem thisEquip = ConsumableModule.GetEquipedBattleConsumable(mountID);
        if (thisEquip.IndexId != potionIndex)
        {
            ConsumableModule.EquipBattleConsumable(mountID, potionIndex);

            InventoryItem newEquip = ConsumableModule.GetEquipedBattleConsumable(mountID);
            Notification.Post("SLOT_UNEQUIP", thisEquip.IndexId);
            Notification.Post("EQUIP_TEXT", potionIndex, newEquip.Value);
            Notification.Post("CHANGE_MOUNTSLOT_EQUIP", mountNameString, potionIndex);

            ConsumableBattleItem cbi = ConsumableModule.GetInfoItem(newEquip.IndexId);
            if(cbi != null)
            {
                GA.IconResource.Item tempItem = MonoSingleton<GA.IconResourceContainer>.Get.GetItem(cbi.itemId);
                if (tempItem != null)
                {
                    equipImage.sprite = tempItem.buttonSprite;
                }
            }

            slotManager.sendLoadoutToGameSparks();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Equips potionIndex without checking the current equip and posts the same notifications as
    /// equipConsumable, but with 0 as the value and slot index; it neither updates the icon nor
    /// sends the loadout.
    /// </summary>
    public void clickUnownedConsumable(int potionIndex)
    {
        InventoryItem thisEquip = ConsumableModule.GetEquipedBattleConsumable(mountID);

        ConsumableModule.EquipBattleConsumable(mountID, potionIndex);

        InventoryItem newEquip = ConsumableModule.GetEquipedBattleConsumable(mountID);
        Notification.Post("SLOT_UNEQUIP", thisEquip.IndexId);
        Notification.Post("EQUIP_TEXT", potionIndex, 0);
        Notification.Post("CHANGE_MOUNTSLOT_EQUIP", mountNameString, 0);

    }

    /// <summary>
    /// The checks run in order: a slider below full opens the not-enough-mounts popup, then a Gold
    /// balance below the cost opens the not-enough-gold popup. Only after both pass is the wait
    /// blocker shown and the request sent. mountItem must be non-null here.
    /// </summary>
    public void onClickUpgradeMount()
	{
        
        if ((upgradeBar.slider.value / upgradeBar.slider.maxValue) < 1f)
        {
            MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupNotEnoughMounts", null);
            Debug.LogFormat("MountDetailPanel: Not enough XP mount[{0}] xp[{1}], target[{2}]", mountNameString, upgradeBar.slider.value, upgradeBar.slider.maxValue);
            return;
        }
        
        if (GA.PlayerCloud.GetCurrency(CurrencyType.Gold) < MetaCloud.GetMountGoldToLevelUp(mountItem.level, mountItem.rarityType))
        {
            MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupNotEnoughGold", null);
            Debug.LogFormat("MountDetailPanel: Not enough Currency mount[{0}] currency[{1}]", mountNameString, GA.PlayerCloud.GetCurrency(CurrencyType.Gold));
            return;
        }

        GA.UI.UIDoozyBlockerController.Get.PopupWaitShow(true);

        GameSparks.Api.Requests.LogEventRequest eventR = new GameSparks.Api.Requests.LogEventRequest();
        eventR.SetEventKey("mountLevelUp_test");
        eventR.SetEventAttribute("mount", mountNameString);
        // The blocker is hidden on every response. Versions are posted for any response without
        // errors, but the upgrade is applied only when status is SUCCESS; error responses are
        // posted as GAMESPARKS_ERROR.
        eventR.Send((response) =>
        {
            GA.UI.UIDoozyBlockerController.Get.PopupWaitShow(false);
            if (!response.HasErrors)
            {
                Notification.Post("GAMESPARKS_VERSION_META", response.ScriptData.GetString("meta_version"));
                Notification.Post("GAMESPARKS_VERSION_CLIENT", response.ScriptData.GetString("client_version"));
                if (response.ScriptData.GetString("status").Equals("SUCCESS"))
                {
                    DoozyUI.UIManager.ShowNotification("MountUpgradeScreen", -1f, false);
                    // Invoke with zero delay defers postUpgradeInfo rather than calling it inline.
                    base.Invoke("postUpgradeInfo", 0);
                    Notification.Post("UPGRADE", mountItem.type, MetaCloud.GetMountGoldToLevelUp(mountItem.level, mountItem.rarityType), MetaCloud.MountCardsToLevelUp(mountItem.level), mountItem.level);
                    // Writes gold_balance into the PlayerCloud wallet and posts a currency change.
                    updateCurrency(response, "gold");
                    //the response data contains data about the mount that was leveled
                    GameSparks.Core.GSData mountUpgraded = response.ScriptData.GetGSData("mount_info");
                    GameSparks.Core.GSData mountLevelUpgraded = response.ScriptData.GetGSData("mount_level_info");
                    string ml = mountLevelUpgraded.JSON;
                    // The level info arrives as GSData and is parsed with JsonUtility, so the JSON
                    // field names must match MountLevelData.
                    GA.MountLevelData mountLevel = JsonUtility.FromJson<GA.MountLevelData>(ml);

                    //update the item/level in the cloud so everything is correct all the time
                    GA.PlayerCloud.SetMountItem(mountUpgraded);
                    GA.PlayerCloud.SetMountLevelItem(mountLevel);
                    Notification.Post("UPDATE_ITEM", mountItem);

                    GA.MountLevelData dataTest = GA.PlayerCloud.getMountLevelData(mountItem.type);
                    Debug.Log(dataTest.hp + " is the hp from cloud for " + mountNameString);

                    //update the gold
                    int gold = (int)response.ScriptData.GetInt("gold_balance");
                    Notification.Post("CURRENCY_CHANGE", new CurrencyItem(CurrencyType.Gold,gold));

                    StartCoroutine(UpdateDisplayAtEndOfFrame());
                }
            }
            else
            {
                Notification.Post("GAMESPARKS_ERROR", response);
            }
        });
    }

	// This is done at EOF to cause a shift in the slider because you cant see the slider animation if its text changes first
	private System.Collections.IEnumerator UpdateDisplayAtEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		// mountItem.type is passed to SetMount as the mount name; because mountID does not change,
		// the stat entries are not reset.
		SetMount(mountItem.type);
        fillLocalizedText();
        RefreshUpgradeButtonStatus();
        populateStatsGrid();
    }

    public void fillLocalizedText()
    {
        upgradeLabelText.text = (I2.Loc.ScriptLocalization.Get("collections_stats/upgrade_text"));
    }

    /// <summary>
    /// Rebuilds upgradeStats from the mount's PlayerCloud level data and the stat list in mountRes.
    /// Each stat is looked up in the top-level data (type mount), the first skill (active) or the
    /// second skill (passive). A passive stat is matched by the skill's type field and always reads
    /// that skill's damage. Values are then filtered, rounded and given unit suffixes.
    /// </summary>
    public void populateStatsGrid()
    {
        upgradeStats = new Dictionary<GA.MountInfoResource.Item, int>();
        GA.MountLevelData mData = PlayerCloud.getMountLevelData(mountNameString);
        Debug.Log("grid stat count is " + entries.Count);
        for (int i = 0; i < entries.Count; i++)
        {
            Destroy(entries[i]);

        }
        entries.Clear();
        // With no mountRes, or data that does not parse into a dictionary, upgradeStats stays
        // empty.
        if(mountRes == null)
        {
            Debug.Log("mountRes was null");
            return;
        }
        mountDict = MiniJSON.Json.Deserialize(JsonUtility.ToJson(mData)) as Dictionary<string, object>;
        if(mountDict == null)
        {
            Debug.Log("mountDict is null");
            return;
        }

        foreach (var stat in mountRes.mountInfoList)
        {
            Debug.Log("DOING stat: " + stat.name);
                
            string val = "n/a";
            int valInt = 0;
            // skills must hold at least two entries: the first is read as the active skill, the
            // second as the passive.
            var skills = mountDict["skills"] as List<object>;
            System.Object activeObj = skills[0];
            System.Object passiveObj = skills[1];
            Dictionary<string, object> active = activeObj as Dictionary<string, object>;
            Dictionary<string, object> passive = passiveObj as Dictionary<string, object>;
            if (mountDict.ContainsKey(stat.name) & stat.type == "mount")
            {

                Debug.Log("was mount");
                    val = mountDict[stat.name].ToString();
            }
            
            else if (active.ContainsKey(stat.name) & stat.type == "active")
            {
                Debug.Log("was active");
                val = active[stat.name].ToString();
                // ability_range is skipped entirely, before the nan check.
                if (stat.name == "ability_range") { continue; }
                // Name-specific overrides: Dragon and Unicorn hide effect_duration, and Dragon's
                // active damage becomes the -1 marker, which is replaced below. GainLifeSteal
                // hides damage, and Pounce shows cool_down plus effect_duration, so 8 and 2 give
                // 10.
                if ((mountNameString == "Dragon" || mountNameString == "Unicorn") && stat.name == "effect_duration")
                {
                    val = "n/a";
                }
                if (mountNameString == "Dragon" && stat.name == "damage")
                {
                    val = "-1";
                }
                if (active["name"].Equals("GainLifeSteal") && stat.name == "damage")
                {
                    val = "n/a";
                }
                if (active["name"].Equals("Pounce") && stat.name == "cool_down"){
                    // Both fields are cast to string before parsing, so this works only when they
                    // are stored as strings in the dictionary.
                    val = (double.Parse((string)active[stat.name]) + double.Parse((string)active["effect_duration"])).ToString();
                }
            }

            else if (passive["type"].ToString() == stat.name && stat.type == "passive")
            {
                Debug.Log("was passive");
                    val = passive["damage"].ToString();
                    
            }

            Debug.Log("dictval before check: " + val);
            // The values n/a, nan and 0, and empty values, get no formatting and no upgradeStats
            // entry.
            if (val != "n/a" & val != "nan" & val != "0" & (!string.IsNullOrEmpty(val.ToString())))
            {
                Debug.Log(mData.name + " skills are " + mData.passive_id + " " + mData.active_id);
                Debug.Log(mData.name + " stat " + stat.name + " is " + val.ToString());
                // Math.Round on a decimal rounds half to even, so 12.6 gives 13 and 12.5 gives 12.
                valInt = (int)System.Math.Round(System.Convert.ToDecimal(val));
                val = valInt.ToString();
                // The -1 marker is replaced by compoundScaling of 175 with the module's level
                // factor at the mount's level, or by 175 when there is no item, and then suffixed
                // with / s.
                if(mountNameString == "Dragon" && val == "-1")
                {
                    double factor = 0;
                    if(mountItem != null)
                    {
                        factor = MountModule.compoundScaling(175, MetaCloud.GetMountModuleInfo().levelFactor, mountItem.level);
                    }
                    else
                    {
                        factor = 175;
                    }
                    valInt = (int)System.Math.Round(factor);
                    val = System.Math.Round(factor).ToString();
                    val += " / s";
                }
                // Suffixes stack in order: sec for time stats, % for percent active damage, then
                // max for Dragon's mount damage.
                if (stat.description == "time")
                {
                    val += " sec";
                }
                if ((stat.name == "damage" && stat.type == "active") & (active["damage_type"].Equals("percent")))
                {
                    val += " %";
                }
                if (mountNameString == "Dragon" && stat.name == "damage" && stat.type == "mount")
                {
                    val += " max";
                }
                // Rate stats get / sec, and passive values are first multiplied by 10, so 3 gives
                // 30 / sec; Bear and Unicorn override the whole text with 1 / 2 sec.
                if (stat.description == "rate")
                {
                    if(stat.type== "passive")
                    {
                        val = (int.Parse(val)*10).ToString();
                    }
                    val += " / sec";
                    if(mountNameString == "Bear")
                    {
                        val = "1 / 2 sec";
                    }
                    if (mountNameString == "Unicorn")
                    {
                        val = "1 / 2 sec";
                    }
                }
                // Upgradable stats are stored with their rounded value, except percent active
                // damage, which is added and then removed; Add throws if mountRes lists the same
                // item twice.
                if (stat.upgrades)
                {
                    upgradeStats.Add(stat, valInt);
                    if((stat.name == "damage" && stat.type == "active") & (active["damage_type"].Equals("percent")))
                    {
                        upgradeStats.Remove(stat);
                    }
                }
            }

            // A nan value skips display and is sent as a warning trace carrying the mount's skill
            // ids.
            if(val == "nan")
            {
                Trace.Instance.Log(traceType.kWarning, "collections", string.Format("Colletions display mount[{0}], passive_id[{1}], active_id[{2}]", mData.name, mData.passive_id, mData.active_id));
                Trace.Instance.SendLog();
            }
        }
    }
    /// <summary>
    /// Posts the upgradeStats from the most recent populateStatsGrid run, together with the rarity
    /// and this panel's stats box.
    /// </summary>
    void postUpgradeInfo()
    {
        Notification.Post("UpgradePopUpInfo", mountNameString,upgradeStats,mountItem.rarity,statsBox);
    }

    public void showActiveAbilityTooltip()
    {
        // The tooltip bundle carries the lowercased mount name and the ability kind.
        MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupTooltip", new PopupTooltip.TooltipBundle(mountNameString.ToLower(), "active"));
    }

    public void showPassiveAbilityTooltip()
    {
        MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow("PopupTooltip", new PopupTooltip.TooltipBundle(mountNameString.ToLower(), "passive"));
    }
    /// <summary>
    /// Reads &lt;currency&gt;_balance from the response, so gold reads gold_balance, and writes it
    /// into the PlayerCloud wallet under gold or gems before posting a change. Any other currency
    /// name is only logged, and a failed response changes nothing.
    /// </summary>
    public void updateCurrency(GameSparks.Api.Responses.LogEventResponse response, string currency)
    {
        if(!response.HasErrors)
        {
            int currencyAmount = (int)response.ScriptData.GetInt(currency + "_balance");
            if (currency == "gold")
            {
                Dictionary<string, object> walletDict = PlayerCloud.GetWalletDict();
                walletDict["gold"] = currencyAmount;

                CurrencyItem item = new CurrencyItem();
                item.type = CurrencyType.Gold;
                item.value = currencyAmount;

                Notification.Post("CURRENCY_CHANGE", item);
            }
            else if (currency == "gem")
            {
                Dictionary<string, object> walletDict = PlayerCloud.GetWalletDict();
                walletDict["gems"] = currencyAmount;

                CurrencyItem item = new CurrencyItem();
                item.type = CurrencyType.Gems;
                item.value = currencyAmount;

                Notification.Post("CURRENCY_CHANGE", item);
            }
            Debug.Log("updated currency in playercloud for: " + currency);
        }
        else
        {
            Debug.Log("failed to update " + currency);
        }
    }
}
