// The mount collection in MainMenu: the grid of mount slots, the details panel with its model, stats, XP bar and upgrade button, the potion loadout, and the upgrade screen and popups shown by name.
using System;
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using GA;
using GA.UI;
using UnityEngine;
using UnityEngine.EventSystems;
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

        static EquipState PotionSlot(Transform parent)
        {
            var slot = Button("PotionSlot", parent, null).gameObject.AddComponent<EquipState>();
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
            return slot;
        }

        /// <summary>The mount collection: icons, the slot grid (the Beasts tab fills it), the details panel and the potion loadout (the Potions tab opens it).</summary>
        public static void MountCollection(Transform canvas)
        {
            var rarities = Rarities();
            RegisterMountPopups(rarities);
            var stats = MountStats();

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
            details.primaryAbilityImage = Pic("PrimaryAbility", t, typeof(ImageMaterialHelper), typeof(Button));
            details.secondaryAbilityImage = Pic("SecondaryAbility", t, typeof(ImageMaterialHelper), typeof(Button));
            Engine.Wire(details.primaryAbilityImage.GetComponent<Button>().onClick, details, "showActiveAbilityTooltip");
            Engine.Wire(details.secondaryAbilityImage.GetComponent<Button>().onClick, details, "showPassiveAbilityTooltip");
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
            var swipe = details.modelContainer.gameObject.AddComponent<EventTrigger>();
            foreach (var (id, method) in new[] { (EventTriggerType.PointerDown, "OnTouch"), (EventTriggerType.PointerUp, "OnRelease") })
            {
                var entry = new EventTrigger.Entry { eventID = id };
                Engine.Wire(entry.callback, details.spinModelController, method);
                swipe.triggers.Add(entry);
            }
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
                        var display = model.GetComponent<MountModelDisplay>();
                        display.renderers = new[] { body.GetComponent<Renderer>() };
                        display.baseColor = Color.white;
                        display.altColor = new Color(0.2f, 0.2f, 0.2f, 1f);
                        return model;
                    })
                });
            }
            details.mountRes = stats;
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
            equips.EquipSlotTemplatePrefab = PotionSlot(loadout.transform).gameObject;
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

            MountWidgets(collection.transform, details);
            RegisterMountPopUp(rarities, icons, stats);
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

        /// <summary>The stats a mount shows: its own (upgraded with it) and its active skill's cooldown.</summary>
        static MountInfoResource MountStats()
        {
            var res = ScriptableObject.CreateInstance<MountInfoResource>();
            foreach (var stat in new[] { "hp", "damage", "attack_speed", "move_speed" })
                res.mountInfoList.Add(new MountInfoResource.Item { name = stat, type = "mount", translateKey = "collections_stats/stats_" + stat, upgrades = true, image = Art("stat_" + stat) });
            res.mountInfoList.Add(new MountInfoResource.Item { name = "cool_down", type = "active", translateKey = "collections_stats/stats_cooldown", description = "time", upgrades = false, image = Art("stat_cool_down") });
            return res;
        }

        static MountStatsData StatRow(Transform parent)
        {
            var row = Ui("StatRow", parent, typeof(MountStatsData)).GetComponent<MountStatsData>();
            row.statIcon = Pic("Icon", row.transform);
            row.statName = Label("Name", row.transform, "");
            row.statRating = Label("Rating", row.transform, "");
            row.statXPAdd = Label("Growth", row.transform, "");
            return row;
        }

        /// <summary>The collection's smaller widgets: the collection progress bar, the compatibility ring of the details panel, and the featured mount's card with its rarity border.</summary>
        static void MountWidgets(Transform collection, MountDetailsPanel details)
        {
            var progress = Ui("Progress", collection, typeof(Slider), typeof(AnimateSliderBar));
            progress.GetComponent<Slider>().value = 0f;

            var compatibility = Ui("Compatibility", details.transform, typeof(CompatibilitySlider)).GetComponent<CompatibilitySlider>();
            compatibility.projectedFillImage = Pic("Projected", compatibility.transform);
            compatibility.projectedFillImage.sprite = Art("ring_projected");
            compatibility.currentFillImage = Pic("Current", compatibility.transform);
            compatibility.currentFillImage.sprite = Art("ring_current");
            compatibility.normalColour = Color.white;
            compatibility.projectColourMore = Color.green;
            compatibility.projectColourLess = Color.red;

            var card = Ui("Featured", collection, typeof(RarityBorder)).GetComponent<RarityBorder>();
            card.mountType = "Bear";
            card.RarityFrame = Pic("Frame", card.transform);
            card.LevelBox = Pic("LevelBox", card.transform);
            card.MountLevel = Label("Level", card.transform, "");
            foreach (var (rarity, folder) in new[] { ("Bronze", "RarityBorders"), ("Purple", "RarityBorders"), ("Gold", "RarityBorders"), ("Bronze", "Level_Box"), ("Purple", "Level_Box"), ("Gold", "Level_Box") })
            {
                var path = "UI/Collections/" + folder + "/" + rarity + "Rarity";
                Engine.RegisterResource(path, () => Art(folder + "_" + rarity));
            }
        }

        /// <summary>The old collection popup, shown by name with a MountStatBundle: the mount's card, its stat rows, abilities, upgrade cost and potion loadout.</summary>
        static void RegisterMountPopUp(RaritySpritesResource rarities, IconResource icons, MountInfoResource stats)
        {
            foreach (var (rarity, art) in new[] { ("GrayScale", "gray"), ("Bronze", "bronze"), ("Purple", "purple"), ("Gold", "gold") })
                Engine.RegisterResource("UI/Collections/RarityBorders/mounts_rarityBG_" + rarity + " 1", () => Art("rarityBG_" + art));
            RegisterPopup("MountPopUp", (body, observer) =>
            {
                var popup = body.GetComponent<MountPopUp>();
                popup.popup = observer;
                popup.raritySpritesRes = rarities;
                popup.StatsButton = Button("Card", body.transform, null);
                popup.mountIconImage = Ui("Icon", popup.StatsButton.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                popup.RarityFrame = Pic("Rarity", popup.StatsButton.transform);
                popup.LevelBox = Pic("LevelBox", popup.StatsButton.transform);
                popup.MountLevel = Label("Level", popup.StatsButton.transform, "");
                popup.LvlUpArrow = Ui("LevelUpArrow", popup.StatsButton.transform, typeof(UIElement)).GetComponent<UIElement>();
                popup.UnlockContainer = Ui("Unlock", popup.StatsButton.transform);
                popup.UnlockDivisionIcon = Ui("Division", popup.UnlockContainer.transform, typeof(Image), typeof(IconImage)).GetComponent<IconImage>();
                popup.newObj = Ui("New", popup.StatsButton.transform);
                popup.equipBox = Ui("Equip", popup.StatsButton.transform);
                popup.equipIconImage = Pic("Potion", popup.equipBox.transform);
                popup.rarityText = Label("RarityText", body.transform, "");
                popup.rarityColour = Pic("RarityColour", body.transform);

                var screen = Ui("Stats", body.transform, typeof(MountStatsScreen)).GetComponent<MountStatsScreen>();
                screen.MountPopUp = popup;
                screen.mountRes = stats;
                screen.mountName = Label("Name", screen.transform, "");
                screen.mountDescription = Label("Description", screen.transform, "");
                screen.RarityWord = Label("RarityWord", screen.transform, "");
                screen.activeTitle = Label("ActiveTitle", screen.transform, "");
                screen.activeDescription = Label("Active", screen.transform, "");
                screen.passiveTitle = Label("PassiveTitle", screen.transform, "");
                screen.passiveDescription = Label("Passive", screen.transform, "");
                screen.upgradeMount = Wired("Upgrade", screen.transform, screen, "onClickUpgradeMount");
                screen.UpgradeText = Label("Label", screen.upgradeMount.transform, "");
                screen.UpgradeAmount = Label("Gold", screen.upgradeMount.transform, "");
                screen.UpgradeGreyOut = Ui("GreyOut", screen.upgradeMount.transform);
                screen.StatsGrid = Ui("Grid", screen.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
                screen.StatsBoxPrefab = StatRow(screen.transform).gameObject;
                popup.PopUpMountStats = screen;

                var loadout = Ui("Loadout", body.transform, typeof(EquipSlotManager)).GetComponent<EquipSlotManager>();
                loadout.PopupObserver = observer;
                loadout.iconRes = icons;
                loadout.detailsPanel = Ui("Details", loadout.transform, typeof(MountDetailsPanel)).GetComponent<MountDetailsPanel>();
                loadout.detailsPanel.gameObject.SetActive(false);
                loadout.potionPanel = Ui("PotionDetails", loadout.transform, typeof(PotionDetailsPanel)).GetComponent<PotionDetailsPanel>();
                loadout.potionPanel.potionName = Label("Name", loadout.potionPanel.transform, "");
                loadout.potionPanel.potionBody = Label("Body", loadout.potionPanel.transform, "");
                loadout.potionPanel.num = Label("Count", loadout.potionPanel.transform, "");
                loadout.EquipSlotGrid = Ui("Grid", loadout.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
                loadout.EquipSlotTemplatePrefab = PotionSlot(loadout.transform).gameObject;
                popup.EquipSlotManager = loadout;

                Wired("Close", body.transform, observer, "BackClose");
            }, typeof(MountPopUp));
        }
    }
}
