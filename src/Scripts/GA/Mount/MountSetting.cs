/*
 * Holds one mount's stat, attack, movement, skill and item settings and rebuilds them from fetched
 * level data. ApplyGSData fetches that data by the mount type's name, and each Apply step reads
 * it, parsing numeric strings with the invariant culture. Skills come from SkillTable at the given
 * level and items from the mount module, and the item skill list is then replaced with a fixed
 * set. The read-only properties expose the results.
 */
using UnityEngine;
using System.Globalization;
using DarkTonic.MasterAudio;
using GreatArcStudios;

namespace GA {
	public class MountSettings : MonoBehaviour {
		[SerializeField]
		private MountLevelData mountLevelData;

		[SerializeField]
		private GA.Db.MountType mountType;
		[SerializeField]
		private GA.Db.StatsSettings statsSettings;
		[SerializeField]
		private GA.Db.AttackSettings attackSettings;
		[SerializeField]
		private GA.Db.MovementSettings movementSettings;
		[SerializeField]
		private GA.Db.SkillSettings skillSettings;

		[SerializeField]
		private GA.Db.ItemSettings itemSettings;
		[SerializeField]
		private GA.Db.SkillSettings itemSkillSettings;

		/// <summary>
		/// A multiplier of 1 leaves move speed and skill speed bonuses unchanged.
		/// </summary>
		public const float speedModifier = 1f;

		public GA.Db.MountType MountType {
			get { return mountType; }
		}

		public GA.Db.StatsSettings StatsSettings {
			get { return statsSettings; }
		}

		public GA.Db.AttackSettings AttackSettings {
			get { return attackSettings; }
		}

		public GA.Db.MovementSettings MovementSettings {
			get { return movementSettings; }
		}

		public GA.Db.SkillSettings SkillSettings {
			get { return skillSettings; }
		}

		public GA.Db.ItemSettings ItemSettings {
			get { return itemSettings; }
		}

		public GA.Db.SkillSettings ItemSkillSettings {
			get { return itemSkillSettings; }
		}

		public void ApplyGSData(int mountlevel) {
			// The level argument only affects the skill lookup; ApplyHackyItemSkillSettings runs
			// last and sets the final item skill list.
			mountLevelData = PlayerCloud.getMountLevelData(mountType.ToString());

			ApplyStatsSettings();
			ApplyAttackSettings();
			ApplyMovementSettings();
			ApplySkillSettings(mountlevel);
			ApplyItemSettings();
			ApplyHackyItemSkillSettings();
		}

		private void ApplyStatsSettings() {
			// The invariant culture makes a string such as "1.5" parse as one and a half whatever
			// the device locale; a non-numeric string makes float.Parse throw.
			statsSettings.maxHp = float.Parse(mountLevelData.hp, CultureInfo.InvariantCulture);
		}

		private void ApplyAttackSettings() {
			attackSettings.attackAngle = float.Parse(mountLevelData.attack_angle, CultureInfo.InvariantCulture);
			attackSettings.attackRange = float.Parse(mountLevelData.range, CultureInfo.InvariantCulture);
			attackSettings.attackRate = float.Parse(mountLevelData.attack_speed, CultureInfo.InvariantCulture);
			attackSettings.attackDamage = float.Parse(mountLevelData.damage, CultureInfo.InvariantCulture);
		}

		private void ApplyMovementSettings() {
			movementSettings.moveSpeed = float.Parse(mountLevelData.move_speed, CultureInfo.InvariantCulture) * speedModifier;
			movementSettings.rotationSpeed = float.Parse(mountLevelData.rotate_speed, CultureInfo.InvariantCulture);
			movementSettings.bodyWidth = float.Parse(mountLevelData.body_width, CultureInfo.InvariantCulture);
		}

		private void ApplySkillSettings(int mountLevel) {
			SkillData skillData = new SkillData();
			// The list is resized to the number of skills in the level data, replacing any list
			// set in the Inspector.
			skillSettings.skillList = new GA.Db.Skill[mountLevelData.skills.Length];
			DebugRoot.console().Print(" ");
			DebugRoot.console().Print("[Mount Spawn] -Mount-" + mountType.ToString());
			for (int i = 0; i < skillSettings.skillList.Length; i++) {
				// Each skill's stats come from SkillTable for its id at the mount level, and the
				// table id cast to the enum becomes the skill type.
				skillData = SkillTable.GetData(mountLevelData.skills[i].id, mountLevel);
				skillSettings.skillList[i] = new GA.Db.Skill();
				skillSettings.skillList[i].skillType = (GA.Db.SkillType) skillData.id;
				skillSettings.skillList[i].cooldown = skillData.cool_down;
				skillSettings.skillList[i].damage = skillData.damage;
				skillSettings.skillList[i].speed_plus = skillData.speed_plus;
				skillSettings.skillList[i].effect_duration = skillData.effect_duration;
				skillSettings.skillList[i].atkspeed_plus = skillData.atkspeed_plus;
				skillSettings.skillList[i].offset_distance = skillData.offset_dist;
				skillSettings.skillList[i].damage_distance = skillData.damage_distance;

				skillSettings.skillList[i].cooldown_charging_rate = 1f;
				skillSettings.skillList[i].speed_plus *= speedModifier;
			}
		}

		private void ApplyItemSettings() {
			// Find equiped Item
			int petId = (int) mountType;
			var equiped_items = GA.Modules.Mount.MountModule.GetMountEquipedItems(petId);

			// With no list, or with any item whose IndexId is 0, the method returns before
			// touching itemList, so the previous item list stays in place.
			if (equiped_items == null) {
				UnityEngine.Debug.LogWarning("--->Null List");
				return;
			}

			if (equiped_items.Count >= 0){
				foreach (var item in equiped_items) {
					if (item.IndexId == 0) {
						UnityEngine.Debug.LogWarning("--->Mount has wrong equipped item info");
						return;
					}
				}
			}

			itemSettings.itemList = new GA.Db.Item[equiped_items.Count];

			for (int i = 0; i < equiped_items.Count; i++) {
				itemSettings.itemList[i] = new GA.Db.Item();
				itemSettings.itemList[i].itemIndex = equiped_items[i].IndexId;
				// Every item gets the same amount: the battle consumable value equipped for this
				// mount.
				itemSettings.itemList[i].itemAmount =  Prirofen.Gamesparks.Modules.Inventory.ConsumableModule.GetEquipedBattleConsumable(petId).Value;
				// The item's skill id comes from its consumable info.
				itemSettings.itemList[i].itemSkillIndex = Prirofen.Gamesparks.Modules.Inventory.ConsumableModule.GetInfoItem(equiped_items[i].IndexId).skill_id;

				UnityEngine.Debug.LogWarning("=> i : " + i);
				UnityEngine.Debug.LogWarning("=> itemIndex : " + itemSettings.itemList[i].itemIndex);
				UnityEngine.Debug.LogWarning("=> itemAmount : " + itemSettings.itemList[i].itemAmount);
				UnityEngine.Debug.LogWarning("=> itemSkillIndex : " + itemSettings.itemList[i].itemSkillIndex);

				DebugRoot.console().Print("[Equiped Item] -Index:" + itemSettings.itemList[i].itemIndex 
					+ " -Amount:" + itemSettings.itemList[i].itemAmount 
					+ " -itemSkillIndex:" + itemSettings.itemList[i].itemSkillIndex);
			}
		}

		/// <summary>
		/// Builds one skill per equipped item, looked up at level 1, setting only the type and
		/// charging rate; with no items it keeps the previous list.
		/// </summary>
		private void ApplyItemSkillSettings() {
			if (itemSettings.itemList == null) { // no equiped item
				return;
			}
			itemSkillSettings.skillList = new GA.Db.Skill[itemSettings.itemList.Length];

			int skillId;
			SkillData skillData = new SkillData();

			for (int i = 0; i < itemSkillSettings.skillList.Length; i++) {
				skillId = itemSettings.itemList[i].itemSkillIndex;
				skillData = SkillTable.GetData(skillId, 1); // Item level is temporarily 1

				itemSkillSettings.skillList[i] = new GA.Db.Skill();
				itemSkillSettings.skillList[i].skillType = (GA.Db.SkillType) skillId;
				itemSkillSettings.skillList[i].cooldown_charging_rate = 1f; 
				itemSkillSettings.skillList[i].speed_plus *= speedModifier;
			}
		}

		/// <summary>
		/// Always produces six item skills with ids 1000 to 1005 at level 1, whatever items are
		/// equipped, and overwrites any existing item skill list.
		/// </summary>
		private void ApplyHackyItemSkillSettings() {
			itemSkillSettings.skillList = new GA.Db.Skill[6];

			int skillIndex;
			SkillData skillData = new SkillData();

			for (int i = 0; i < 6; i++) {
				skillIndex = 1000 + i;
				skillData = SkillTable.GetData(skillIndex, 1); // Item level is temporarily 1

				itemSkillSettings.skillList[i] = new GA.Db.Skill();
				itemSkillSettings.skillList[i].skillType = (GA.Db.SkillType) skillIndex;
				itemSkillSettings.skillList[i].damage = skillData.damage;
				itemSkillSettings.skillList[i].speed_plus = skillData.speed_plus;
				itemSkillSettings.skillList[i].effect_duration = skillData.effect_duration;
				itemSkillSettings.skillList[i].cooldown = skillData.cool_down;
				itemSkillSettings.skillList[i].cooldown_charging_rate = 1f; 
				itemSkillSettings.skillList[i].speed_plus *= speedModifier;
			}
		}
	}
}
