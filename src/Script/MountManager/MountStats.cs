/*
 * Keeps a mount's stats at run time. It holds the settings blocks for stats, attack, movement,
 * skills and items, the current and maximum HP, armor and rage, and handles to sibling components
 * that other scripts reach through it. In the Tutorial scene, Awake copies the inspector-assigned
 * MountSettings into this object's own settings blocks and fills HP. In other scenes, Awake
 * fetches MountSettings from the same GameObject. Incoming damage goes through TakeDamage to
 * ApplyDamage, which spends rage, then armor, then HP. Static helpers sort skill types into active
 * and item skills.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GA.Db;

namespace GA
{
    [RequireComponent(typeof(MountSettings))]
    public class MountStats : MonoBehaviour
    {
        [HideInInspector]
        public MountManager mountManager;
        [HideInInspector]
        public NetworkMountManager networkMountManager;
        [HideInInspector]
        public MountAnimManager mountAnimManager;
        [HideInInspector]
        public MountBuffManager mountBuffManager;
        [HideInInspector]
        public MountMovement mountMovement;

        /// <summary>
        /// In the Tutorial scene this inspector value is kept, since InitComponents only looks it
        /// up in other scenes.
        /// </summary>
        [SerializeField]
        MountSettings mountSettings = null;

        [SerializeField]
        MountType mountType = MountType.None;
        [SerializeField]
        StatsSettings mountStats = null;
        [SerializeField]
        AttackSettings mountAttack = null;
        [SerializeField]
        MovementSettings mountMove = null;
        [SerializeField]
        SkillSettings mountSkills = null;
        [SerializeField]
        ItemSettings itemSettings = null;
        [SerializeField]
        SkillSettings itemSkillSettings = null;


        float maxHp;
        float maxArmor;
        float maxRage;

        float curHp;
        float curArmor;
        float curRage;

        bool isFlying;
        bool isInvisible;

        /// <summary>
        /// Read by MountSkillManager to decide whether this mount gets skill buttons.
        /// </summary>
        public bool localMount = false;

        //初始化全部模組
        void Awake()
        {
            // Components are looked up before cloning, and Awake runs before
            // MountSkillManager.Start reads the skill list, so in the Tutorial scene that list
            // already holds the cloned data.
            InitComponents();

            if (SceneManager.GetActiveScene().name == "Tutorial")
                CloneMountSettingsData();
        }
        void Start()
        {
            FixMountHeight();
        }
        void InitComponents()
        {
            if (SceneManager.GetActiveScene().name != "Tutorial")
                mountSettings = GetComponent<MountSettings>();

            mountManager = GetComponent<MountManager>();
            networkMountManager = GetComponent<NetworkMountManager>();
            mountAnimManager = GetComponentInChildren<MountAnimManager>();
            mountBuffManager = GetComponent<MountBuffManager>();
        }

        //數據初始化
        public void CloneMountSettingsData()
        {
               // Clone is called on the serialized settings objects, so each must already exist.
               // HP starts full, while armor and rage start at 0. The tag is forced to MountRoot,
               // which the bear charge impact search in MountSkillManager relies on; a missing
               // mount type is only logged.
               mountType = MountSettings.MountType;

            mountStats.Clone(this.MountSettings.StatsSettings);
            mountAttack.Clone(this.MountSettings.AttackSettings);
            mountMove.Clone(this.MountSettings.MovementSettings);
            mountSkills.Clone(this.MountSettings.SkillSettings);

            itemSettings.Clone(MountSettings.ItemSettings);
            itemSkillSettings.Clone(MountSettings.ItemSkillSettings);

            maxHp = mountStats.maxHp;
            maxArmor = mountStats.maxArmor;
            maxRage = mountStats.maxRage;
            curHp = maxHp;
            curArmor = 0;
            curRage = 0;

            if (tag != "MountRoot")
            {
                Debug.LogWarning(name  + " need set tag : mount root");
                tag = "MountRoot";
            }
            if (mountType == MountType.None)
            {
                Debug.LogWarning(name + " need mount type");
            }
        }
        /// <summary>
        /// Drops the mount to ground height y = 0 at Start, keeping x and z.
        /// </summary>
        void FixMountHeight()
        {
            if (transform.position.y != 0)
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        }

        /// <summary>
        /// Writes the new amount to the inventory consumable module. Each item with the matching
        /// index then gets the equipped battle consumable amount that module returns for this mount
        /// type, read back from the module rather than taken from newAmount.
        /// </summary>
        public void SetItemAmount(int targetItemIndex, int newAmount)
        {
            Prirofen.Gamesparks.Modules.Inventory.ConsumableModule.SetBattleConsumableAmount(targetItemIndex, newAmount);
            foreach (Item item in itemSettings.itemList)
            {
                if (item.itemIndex == targetItemIndex)
                {
                    item.itemAmount = Prirofen.Gamesparks.Modules.Inventory.ConsumableModule.GetEquipedBattleConsumable((int)mountType).Value;
                }
            }
        }

        /// <summary>
        /// Setting the counter to cooldown makes the next SkillUpdate in MountSkillManager end the
        /// cooldown; item skills are not touched.
        /// </summary>
        public void ResetMountskillsCD()
        {
            foreach (Skill skill in Skill.skillList)
            {
                if (skill.cooling)
                    skill.cooldown_counter = skill.cooldown;
            }
        }
        /// <summary>
        /// Returns the last skill of the type found, searching mount skills and then item skills,
        /// so an item skill wins over a mount skill of the same type; returns null when neither
        /// list has it.
        /// </summary>
        public Skill GetSkill(SkillType type)
        {
            Skill target = null;

            if (Skill.skillList.Length > 0)
            {
                foreach (Skill mSkill in Skill.skillList)
                    if (mSkill.skillType == type)
                        target = mSkill;
            }
            if (ItemSkill.skillList.Length > 0)
            {
                foreach (Skill mSkill in ItemSkill.skillList)
                    if (mSkill.skillType == type)
                        target = mSkill;
            }
            return target;
        }

        /// <summary>
        /// True only while a mount skill of this type has activate set; item skills are not
        /// checked.
        /// </summary>
        public bool SkillReady(SkillType type)
        {
            if (Skill.skillList.Length > 0)
            {
                foreach (Skill mSkill in Skill.skillList)
                    if (mSkill.skillType == type && mSkill.activate)
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Nine types count as active skills; any other type, including the item types below, gives
        /// false.
        /// </summary>
        public static bool IsActiveSkill(SkillType targetType)
        {
            bool isActiveSkill = false;
            switch (targetType)
            {
                case SkillType.WebBallDropping:
                case SkillType.ClampAttack:
                case SkillType.BoltForm:
                case SkillType.DiveForward:
                case SkillType.Pounce:
                case SkillType.RainbowBeam:
                case SkillType.Charge:
                case SkillType.GainLifeSteal:
                case SkillType.Firewall:
                    isActiveSkill = true;
                    break;
            }
            return isActiveSkill;
        }
        public static bool IsItemSkill(SkillType targetType)
        {
            bool isItemSkill = false;
            switch (targetType)
            {
                case SkillType.MoveSpeedUp:
                case SkillType.BonusDamage:
                case SkillType.ResetCooldown:
                case SkillType.Retreat:
                case SkillType.Invulnerability:
                case SkillType.PotionHeal:
                case SkillType.SlowSilence:
                    isItemSkill = true;
                    break;
            }
            return isItemSkill;
        }


        /// <summary>
        /// Returns the rate of the last active-type mount skill, or 0 when no skill is an active
        /// type.
        /// </summary>
        public float Get_ActiveSkill_CooldownChargingRate()
        {
            float charingRate = 0;
            for (int iSkill = 0; iSkill < mountSkills.skillList.Length; iSkill++)
                if (IsActiveSkill(mountSkills.skillList[iSkill].skillType))
                    charingRate = mountSkills.skillList[iSkill].cooldown_charging_rate;
            return charingRate;
        }

        /// <summary>
        /// Max HP is taken from the mount module for the level and this mount type; current HP is
        /// left as it is.
        /// </summary>
        public void SetMaxHP(int level)
        {
            mountStats.maxHp = Modules.Mount.MountModule.LevelUpMountMaxHP(level, (int)mountType);
            this.maxHp = mountStats.maxHp;
        }

        /// <summary>
        /// The manager is told about the hit before any reduction. A hit from behind first goes
        /// through Buff_Stone, and only what it returns is applied.
        /// </summary>
        public void TakeDamage(float damage, bool isFromBack = false)
        {
            float remainingDamage = damage;
            mountManager.OnDamage(isFromBack);

            if (isFromBack)
            {
                remainingDamage = mountBuffManager.Buff_Stone(damage);
            }
            ApplyDamage(remainingDamage);
        }

        /// <summary>
        /// Damage spills over from rage to armor to HP. For example, rage 30, armor 50, HP 100 and
        /// 100 damage leaves rage 0 with 70 to carry, armor 0 with 20 to carry, then HP 80. HP is
        /// floored at 0, and a result between 0 and 1 is raised to 1, so only a hit that takes HP
        /// to 0 or below empties it. At HP 0 nothing changes.
        /// </summary>
        public void ApplyDamage(float amount)
        {
            float subtractAmount = amount;
            if (curRage > 0)
            {
                curRage -= subtractAmount;
                if (curRage < 0)
                {
                    subtractAmount = -curRage;
                    curRage = 0;
                }
                else
                {
                    subtractAmount = 0;
                }
            }
            if (curArmor > 0)
            {
                curArmor -= subtractAmount;
                if (curArmor < 0)
                {
                    subtractAmount = -curArmor;
                    curArmor = 0;
                }
                else
                {
                    subtractAmount = 0;
                }
            }
            if (curHp > 0)
            {
                curHp -= subtractAmount;
                if (curHp <= 0)
                    curHp = 0;
                if (curHp > 0 && curHp < 1)
                    curHp = 1;
            }
        }

        /// <summary>
        /// Sets HP with no clamping to 0 or max.
        /// </summary>
        public void SetHp(float newHp)
        {
            curHp = newHp;
        }
        /// <summary>
        /// Caps at maxHp; a negative amount is not floored.
        /// </summary>
        public void AddHp(float amount)
        {
            curHp += amount;
            if (curHp > maxHp)
            {
                curHp = maxHp;
            }
        }
        /// <summary>
        /// percentage is on a 0 to 100 scale: 25 with maxHp 400 adds 100 HP, capped at maxHp.
        /// </summary>
        public void AddHPByPercent(float percentage)
        {
            float HPAmount = maxHp * percentage / 100;
            curHp += HPAmount;
            if (curHp > maxHp)
            {
                curHp = maxHp;
            }
        }
        /// <summary>
        /// Raises max and current HP by the same amount, with no cap.
        /// </summary>
        public void AddMaxHp(float amount)
        {
            maxHp = maxHp + amount;
            curHp = curHp + amount;
        }
        /// <summary>
        /// Keeps armor between 0 and maxArmor.
        /// </summary>
        public void AddArmor(float amount)
        {
            curArmor += amount;
            if (curArmor > maxArmor)
            {
                curArmor = maxArmor;
            }
            if (curArmor <= 0)
            {
                curArmor = 0;
            }
        }
        /// <summary>
        /// Caps at maxRage; there is no lower bound.
        /// </summary>
        public void AddRage(float amount)
        {
            curRage += amount;
            if (curRage > maxRage)
            {
                curRage = maxRage;
            }
        }
        public void AddSpeed(float amount)
        {
            mountMove.moveSpeed += amount;
        }
        public void AddBonusMoveSpeed(float amount)
        {
            mountMove.bonusMoveSpeed += amount;
        }
        /// <summary>
        /// percentage is a factor on the base speed from MountSettings, not a 0 to 100 value: base
        /// 10 and 0.5 give 5. A negative value restores the base speed.
        /// </summary>
        public void SetSpeedByPercent(float percentage)
        {
            if (percentage >= 0)
                mountMove.moveSpeed = (mountSettings.MovementSettings.moveSpeed * percentage);
            else
            {
                mountMove.moveSpeed = mountSettings.MovementSettings.moveSpeed;
            }
        }
        public void AddDamage(float amount)
        {
            mountAttack.attackDamage += amount;
        }
        public void AddRange(float amount)
        {
            mountAttack.attackRange = mountAttack.attackRange + amount;
        }
        public void AddRate(float amount)
        {
            mountAttack.attackRate = mountAttack.attackRate + amount;
        }
        public void SetRate(float amount)
        {
            mountAttack.attackRate = amount;
        }
        /// <summary>
        /// Adds to the cooldown charging rate of every active-type mount skill.
        /// </summary>
        public void AddCdChargingRate(float amount)
        {
            for (int iSkill = 0; iSkill < mountSkills.skillList.Length; iSkill++)
                if (IsActiveSkill(mountSkills.skillList[iSkill].skillType))
                    mountSkills.skillList[iSkill].cooldown_charging_rate += amount;
        }

        public MountSettings MountSettings
        {
            get
            {
                return mountSettings;
            }
        }
        public GA.Db.MountType MountType
        {
            get
            {
                return mountType;
            }
        }
        public GA.Db.StatsSettings Stats
        {
            get
            {
                return mountStats;
            }
        }
        public GA.Db.AttackSettings Attack
        {
            get
            {
                return mountAttack;
            }
        }
        public GA.Db.MovementSettings Move
        {
            get
            {
                return mountMove;
            }
        }
        /// <summary>
        /// The same settings object whose skillList MountSkillManager keeps as its skills array.
        /// </summary>
        public GA.Db.SkillSettings Skill
        {
            get
            {
                return mountSkills;
            }
        }

        public GA.Db.ItemSettings ItemSettings
        {
            get
            {
                return itemSettings;
            }
        }
        public GA.Db.SkillSettings ItemSkill
        {
            get
            {
                return itemSkillSettings;
            }
        }
        
        public float MaxHp
        {
            get
            {
                return maxHp;
            }
        }
        public float MaxArmor
        {
            get
            {
                return maxArmor;
            }
        }
        public float MaxRage
        {
            get
            {
                return maxRage;
            }
        }

        /// <summary>
        /// Current HP, as changed by ApplyDamage and the Add and Set methods.
        /// </summary>
        public float Hp
        {
            get
            {
                return curHp;
            }
        }
        public float Armor
        {
            get
            {
                return curArmor;
            }
        }
        public float Rage
        {
            get
            {
                return curRage;
            }
        }

        public bool IsFlying
        {
            get
            {
                return isFlying;
            }
        }
        public bool IsInvisible
        {
            get
            {
                return isInvisible;
            }
        }
    }
}
