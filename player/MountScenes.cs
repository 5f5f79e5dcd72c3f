// The mount collection in MainMenu: the grid of mount slots, the details panel with its model, stats, XP bar and upgrade button, the potion loadout, and the upgrade screen and popups shown by name.
using System;
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using GA;
using GA.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        public static readonly string[] MountNames = Enum.GetNames(typeof(GA.Db.MountType));

        static IconResource.Item Icon(string name, string type)
        {
            return new IconResource.Item { name = name, type = type, image = Art(name), alternateSprite = Art(name + "_alt"), buttonSprite = Art(name + "_button") };
        }

        static RaritySpritesResource Rarities()
        {
            var res = ScriptableObject.CreateInstance<RaritySpritesResource>();
            foreach (var r in new[] { "Common", "Rare", "Mythic", "Disabled" })
                res.raritiesList.Add(new RaritySpritesResource.Item { name = r, type = r, borderSprite = Art("border_" + r), bannerSprite = Art("banner_" + r), plateSprite = Art("plate_" + r) });
            return res;
        }

        static MountDetailsStatsBoxEntry StatEntry(string name, Transform parent)
        {
            var entry = Ui(name, parent, typeof(MountDetailsStatsBoxEntry)).GetComponent<MountDetailsStatsBoxEntry>();
            entry.attributeLabel = Label("Attribute", entry.transform, name);
            entry.valueLabel = Label("Value", entry.transform, "");
            entry.differenceLabel = Label("Difference", entry.transform, "");
            entry.iconImage = Ui("Icon", entry.transform, typeof(Image)).GetComponent<Image>();
            return entry;
        }

        static Image Pic(string name, Transform parent, params Type[] more)
        {
            var go = Ui(name, parent, typeof(Image));
            foreach (var c in more) go.AddComponent(c);
            return go.GetComponent<Image>();
        }

        /// <summary>The mount collection: icons, the slot grid (the Beasts tab fills it), the details panel and the potion loadout (the Potions tab opens it).</summary>
        public static void MountCollection(Transform canvas)
        {
            var rarities = Rarities();
            RegisterMountPopups(rarities);

            var icons = ScriptableObject.CreateInstance<IconResource>();
            icons.packageID = "UI";
            icons.iconResourceList.Add(Icon("bar_exp_fill", "bar_exp_fill"));
            icons.iconResourceList.Add(Icon("bar_exp_cap", "bar_exp_cap"));
            foreach (var m in MountNames) icons.iconResourceList.Add(Icon(m, m));
            foreach (var p in new[] { "speed_potion", "damage_potion", "teleport_potion", "common", "rare" }) icons.iconResourceList.Add(Icon(p, p));
            for (var d = 1; d <= 10; d++) icons.iconResourceList.Add(Icon("division_" + d, "division_" + d));
            AddIcons(icons);

            var collection = Ui("Collection", canvas);
            var details = Ui("MountDetails", collection.transform, typeof(MountDetailsPanel)).GetComponent<MountDetailsPanel>();
            var t = details.transform;
            details.mountName = Label("Name", t, "");
            details.mountLevel = Label("Level", t, "");
            details.mountRarity = Label("Rarity", t, "");
            details.mountArchetype = Label("Role", t, "");
            details.mountRarityChip = Pic("RarityChip", t);
            details.mountRarityBanner = Pic("RarityBanner", t, typeof(ImageMaterialHelper));
            details.mountArchetypeSymbol = Pic("RoleSymbol", t);
            details.mountImage = Pic("Image", t);
            details.primaryAbilityImage = Pic("PrimaryAbility", t, typeof(ImageMaterialHelper));
            details.secondaryAbilityImage = Pic("SecondaryAbility", t, typeof(ImageMaterialHelper));
            details.equipImage = Pic("EquippedPotion", t);
            details.DPS = Art("role_dps"); details.Tank = Art("role_tank"); details.Mage = Art("role_mage"); details.Assassin = Art("role_assassin");
            details.poisonIcon = Art("stat_poison"); details.abilityIcon = Art("stat_ability"); details.defaultPotion = Art("default_potion");

            details.statsBox = Ui("Stats", t, typeof(MountDetailsStatsBox)).GetComponent<MountDetailsStatsBox>();
            var st = details.statsBox.transform;
            details.hpStatEntry = StatEntry("Hp", st);
            details.damageStatEntry = StatEntry("Damage", st);
            details.attackSpeedStatEntry = StatEntry("AttackSpeed", st);
            details.moveSpeedStatEntry = StatEntry("MoveSpeed", st);
            details.cooldownStatEntry = StatEntry("Cooldown", st);
            details.abilityStatEntry = StatEntry("Ability", st);
            details.statsBox.statboxEntries = new[] { details.hpStatEntry, details.damageStatEntry, details.attackSpeedStatEntry, details.moveSpeedStatEntry, details.cooldownStatEntry, details.abilityStatEntry };

            var bar = Ui("XPBar", t, typeof(Slider), typeof(MountXPSlider)).GetComponent<MountXPSlider>();
            bar.slider = bar.GetComponent<Slider>();
            bar.fillImage = Pic("Fill", bar.transform);
            bar.fillCapLeftImage = Pic("CapLeft", bar.transform);
            bar.fillCapRightImage = Pic("CapRight", bar.transform);
            bar.levelUpArrowAnimator = Ui("LevelUpArrow", bar.transform, typeof(Animator)).GetComponent<Animator>();
            bar.textProgress = Label("Progress", bar.transform, "");
            bar.textMax = Label("Max", bar.transform, "MAX");
            details.upgradeBar = bar;
            details.upgradeBarText = bar.textProgress;
            details.LevelSlider = bar.slider;
            details.ExpBarFill = bar.fillImage;
            details.ExpBarCap = bar.fillCapLeftImage;

            var upgrade = Ui("Upgrade", t);
            details.goldToUpgrade = Label("Gold", upgrade.transform, "");
            details.upgradeLabelText = Label("Label", upgrade.transform, "");
            details.upgradeMount = Wired("UpgradeButton", upgrade.transform, details, "onClickUpgradeMount");
            details.upgradeMountWhenDisabled = Wired("UpgradeDisabled", upgrade.transform, details, "onClickUpgradeMount");
            details.upgradeMountMaxDisable = upgrade;

            details.modelContainer = Ui("Model", t, typeof(Image)).transform;
            details.spinModelController = details.modelContainer.gameObject.AddComponent<SpinModelOnSwipe>();
            details.spinModelController.modelTransform = (RectTransform)details.modelContainer;
            details.modelResource = ScriptableObject.CreateInstance<ModelResource>();
            details.mountImages = MountNames.Skip(1).Select(m => new MountDetailsPanel.NameImagePair { name = m, image = Art(m), primaryAbility = Art(m + "_active"), secondaryAbility = Art(m + "_passive") }).ToArray();
            foreach (var m in MountNames.Skip(1))
            {
                var name = m;
                details.modelResource.modelResourceList.Add(new ModelResource.Item
                {
                    name = name,
                    prefab = Engine.Prefab(() =>
                    {
                        var model = Ui(name + "Model", null, typeof(MountModelDisplay));
                        var body = new GameObject(name + "Body", typeof(Renderer));
                        body.transform.SetParent(model.transform, false);
                        model.GetComponent<MountModelDisplay>().renderers = new[] { body.GetComponent<Renderer>() };
                        return model;
                    })
                });
            }
            details.mountRes = ScriptableObject.CreateInstance<MountInfoResource>();
            foreach (var stat in new[] { "hp", "damage", "attack_speed", "move_speed" })
                details.mountRes.mountInfoList.Add(new MountInfoResource.Item { name = stat, type = "mount", translateKey = "collections_stats/stats_" + stat, upgrades = true, image = Art("stat_" + stat) });
            details.mountRes.mountInfoList.Add(new MountInfoResource.Item { name = "cool_down", type = "active", translateKey = "collections_stats/stats_cooldown", description = "time", upgrades = false, image = Art("stat_cool_down") });
            details.raritySpritesRes = rarities;
            details.lockedMountHideObjects = new[] { upgrade, bar.gameObject };
            details.lockedMountOverlay = Ui("Locked", t);
            details.lockedMountUnlockDivisionIcon = Ui("DivisionIcon", details.lockedMountOverlay.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            details.lockedMountUnlockText = Label("UnlockText", details.lockedMountOverlay.transform, "");

            var potionPanel = Ui("PotionDetails", t, typeof(PotionDetailsPanel)).GetComponent<PotionDetailsPanel>();
            potionPanel.potionName = Label("Name", potionPanel.transform, "");
            potionPanel.potionBody = Label("Body", potionPanel.transform, "");
            potionPanel.num = Label("Count", potionPanel.transform, "");

            var loadout = Ui("Loadout", t);
            loadout.SetActive(false);
            var equips = loadout.AddComponent<EquipSlotManager>();
            equips.detailsPanel = details;
            equips.potionPanel = potionPanel;
            equips.iconRes = icons;
            equips.EquipSlotGrid = Ui("Grid", loadout.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
            var slot = Button("PotionSlot", loadout.transform, null).gameObject.AddComponent<EquipState>();
            Engine.Wire(slot.GetComponent<Button>().onClick, slot, "onClick");
            slot.ItemAvailable = Ui("Available", slot.transform);
            slot.IA_ItemImage = Pic("Icon", slot.ItemAvailable.transform);
            slot.IA_Border = Pic("Border", slot.ItemAvailable.transform);
            slot.IA_EquippedText = Ui("Equipped", slot.ItemAvailable.transform);
            Label("Text", slot.IA_EquippedText.transform, "");
            slot.IA_QuantityNumber = Label("Count", slot.ItemAvailable.transform, "");
            slot.SelectedItem = Ui("Selected", slot.ItemAvailable.transform);
            slot.ItemOutOfStock = Ui("OutOfStock", slot.transform);
            slot.OOS_ItemImage = Pic("Icon", slot.ItemOutOfStock.transform);
            slot.OOS_Border = Ui("Border", slot.ItemOutOfStock.transform);
            slot.ItemLocked = Ui("Locked", slot.transform);
            equips.EquipSlotTemplatePrefab = slot.gameObject;
            details.slotManager = equips;
            Engine.Wire(Button("Potions", collection.transform, null).onClick, loadout, "SetActive", "true");

            var manager = Ui("MountSlots", collection.transform, typeof(MountSlotManager)).GetComponent<MountSlotManager>();
            manager.mountDetails = details;
            manager.iconRes = icons;
            manager.BeastsTab = Label("BeastsTab", collection.transform, "");
            Engine.Wire(manager.BeastsTab.gameObject.AddComponent<Button>().onClick, manager, "Init");
            manager.mountSlotGrid = Ui("Grid", manager.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
            var mountSlot = Button("MountSlot", manager.transform, null).gameObject.AddComponent<MountSlot>();
            Engine.Wire(mountSlot.GetComponent<Button>().onClick, mountSlot, "OnClick");
            mountSlot.StatsButton = mountSlot.GetComponent<Button>();
            mountSlot.mountIconImage = Ui("Icon", mountSlot.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            mountSlot.UnlockContainer = Ui("Unlock", mountSlot.transform);
            mountSlot.UnlockDivisionText = Label("Text", mountSlot.UnlockContainer.transform, "");
            mountSlot.UnlockDivisionIcon = Ui("Division", mountSlot.UnlockContainer.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
            mountSlot.RarityFrame = Pic("Rarity", mountSlot.transform);
            mountSlot.LevelBox = Pic("LevelBox", mountSlot.transform);
            mountSlot.MountLevel = Label("Level", mountSlot.transform, "");
            mountSlot.LvlUpArrow = Ui("LevelUpArrow", mountSlot.transform, typeof(UIElement)).GetComponent<UIElement>();
            mountSlot.newObj = Ui("New", mountSlot.transform);
            mountSlot.equipBox = Ui("Equip", mountSlot.transform);
            mountSlot.equipIconImage = Pic("Potion", mountSlot.equipBox.transform);
            mountSlot.raritySpritesRes = rarities;
            manager.MountSlotTemplatePrefab = mountSlot.gameObject;
        }

        /// <summary>The screens shown by name while upgrading: the upgrade result and the two "not enough" popups.</summary>
        static void RegisterMountPopups(RaritySpritesResource rarities)
        {
            Engine.RegisterResource("MountUpgradeScreen", () => Engine.Prefab(() =>
            {
                var root = Ui("MountUpgradeScreen", null, typeof(UINotification));
                var body = Ui("MountUpgradeScreen", root.transform, typeof(UIElement), typeof(MountUpgrade));
                body.GetComponent<UIElement>().elementName = "MountUpgradeScreen";
                var upgrade = body.GetComponent<MountUpgrade>();
                upgrade.raritySpritesRes = rarities;
                upgrade.mountPortrait = Pic("Portrait", body.transform);
                upgrade.LevelBox = Pic("LevelBox", body.transform).gameObject;
                upgrade.RarityBorder = Pic("RarityBorder", body.transform).gameObject;
                upgrade.StatsGrid = Ui("Stats", body.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
                var row = Ui("StatRow", body.transform, typeof(MountStatsData)).GetComponent<MountStatsData>();
                row.statIcon = Pic("Icon", row.transform);
                row.statName = Label("Name", row.transform, "");
                row.statRating = Label("Rating", row.transform, "");
                row.statXPAdd = Label("Growth", row.transform, "");
                upgrade.StatsBoxPrefab = row.gameObject;
                upgrade.statsBox = Ui("StatsBox", body.transform, typeof(MountDetailsStatsBox)).GetComponent<MountDetailsStatsBox>();
                upgrade.statsBox.statboxEntries = new[] { "Hp", "Damage", "AttackSpeed", "MoveSpeed", "Cooldown", "Ability" }.Select(n => StatEntry(n, upgrade.statsBox.transform)).ToArray();
                return root;
            }));
            RegisterPopup("PopupNotEnoughMounts", (body, observer) =>
            {
                Label("Title", body.transform, "Not enough mount cards");
                Wired("Close", body.transform, observer, "BackClose");
            });
            RegisterPopup("PopupNotEnoughGold", (body, observer) =>
            {
                Label("Title", body.transform, "Not enough gold");
                Wired("Close", body.transform, observer, "BackClose");
            });
        }
    }
}
