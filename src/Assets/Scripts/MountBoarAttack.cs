/*
 * Single-target berserker attack whose attack speed and damage rise as the boar loses health. Each
 * auto-attack validates the target and recomputes localAttackRate from missing health, buffs and
 * the GainDamage skill. The overridden FixedUpdate passes that rate to CallAutoAttack. When
 * berserkEnabled is set, the attack also adds bonus damage for missing health. Online, an active
 * GainLifeSteal skill selects a lifesteal hit with its own effects; offline, a ready lifesteal
 * heals the boar by the hit's damage before the attack.
 */
using UnityEngine;
using System.Collections;
using GA.Db;
using DarkTonic.MasterAudio;

namespace GA
{
    public class MountBoarAttack : MountAttack
    {
        public event EventHandler OnAttack;

        public bool berserkEnabled = true;
        public float damageFactor;
        public float speedFactor;

        public override void RegisterOnAttackEvent(MountAttack.EventHandler temp)
        {
            this.OnAttack -= temp;
            this.OnAttack += temp;
        }

        /// <summary>
        /// Caches the GainDamage skill's damage and attack-speed values once at start, or sets both
        /// to 1 when berserk is off.
        /// </summary>
        protected override IEnumerator PostStart()
        {
            if (berserkEnabled)
            {
                
                this.damageFactor = this.mountStats.GetSkill(SkillType.GainDamage).damage;
                this.speedFactor = this.mountStats.GetSkill(SkillType.GainDamage).atkspeed_plus;
            }
            else
            {
                this.damageFactor = 1;
                this.speedFactor = 1;
            }
            yield break;
        }

        /// <summary>
        /// Replaces the base physics update with a direct call at localAttackRate, so each rate
        /// that AutoAttack recomputes takes effect from the next step.
        /// </summary>
        protected override void FixedUpdate()
        {
            
            CallAutoAttack(this.localAttackRate);
        }

        protected override void AutoAttack()
        {
            this.SetCurrentTarget();

            if (this.currentTarget != null)
            {
                if (!this.currentTarget.gameObject.activeInHierarchy)
                {
                    this.currentTarget = null;
                    this.StopAttack();
                    return;
                }

                if (!this.Targetable(this.currentTarget))
                {
                    this.currentTarget = null;
                    this.StopAttack();
                    return;
                }

                //update attack rate
                float speedPlus = 1f;
                // Without a GainDamage skill, the missing-health rate bonus uses a multiplier of
                // 1.
                if (mountStats.GetSkill(SkillType.GainDamage) != null)
                {
                    speedPlus = mountStats.GetSkill(SkillType.GainDamage).atkspeed_plus;
                }

                // Rate = base + buff part + base × (1 − Hp/MaxHp) × speedPlus, and never below
                // base. Example: base 1, current Attack rate 1.2, health term 0.5 and speedPlus 2
                // give a buff part of 0.2, a bonus of 1 and a rate of 2.2.
                float localAttackRatePlus = mountStats.MountSettings.AttackSettings.attackRate * (1f - mountStats.Hp / mountStats.MaxHp) * speedPlus;
                // The buff part is whatever the current Attack rate adds over the configured rate;
                // a debuff makes it negative, and the floor below can cancel that.
                float buffAtkRate = this.mountStats.Attack.attackRate - this.mountStats.MountSettings.AttackSettings.attackRate;
                this.localAttackRate = this.mountStats.MountSettings.AttackSettings.attackRate + buffAtkRate + localAttackRatePlus;
                if (this.localAttackRate < this.mountStats.MountSettings.AttackSettings.attackRate) {
                    this.localAttackRate = this.mountStats.MountSettings.AttackSettings.attackRate;
                }

                // Bonus damage is base damage times the missing-health term: base 10 with a health
                // term of 0.5 gives 15 in total. Without berserk the bonus stays 0.
                float damagePlus = 0f;
                if (berserkEnabled)
                {
                    damagePlus = attackSettings.attackDamage * (1f- mountStats.Hp / mountStats.MaxHp);
                    
                }
                // Hp above MaxHp would make the term negative; this clamp keeps base damage as the
                // minimum.
                if (damagePlus < 0f)
                {
                    damagePlus = 0f;
                }

                float basicDamage = attackSettings.attackDamage + damagePlus;
                
                if (mountStats.networkMountManager != null)
                {
                    // Online, lifesteal follows the skill's activate flag; offline, it follows
                    // SkillReady.
                    if (mountStats.GetSkill(SkillType.GainLifeSteal).activate)
                    {
                        AttackLogic(this.currentTarget, basicDamage, OnAttack, 22);

                        // Destructible targets take the lifesteal hit with no effects. For other
                        // targets, the attacker particle and both sounds play on every client, and
                        // the victim-side particles play only for the local player.
                        if (this.currentTarget.GetComponent<DestructibleObject>() == null) {

                            ParticleGenerator.Instance.Play(ParticleType.LifeSteal_Attacker, transform.position);

                            if (networkMountManager.IsLocalPlayer)
                            {
                                ParticleGenerator.Instance.Play(ParticleType.LifeSteal_Victim, currentTarget.transform.position);
                                ParticleGenerator.Instance.Play(ParticleType.Hit_Generic, currentTarget.transform.position);
                            }
                            MasterAudio.PlaySound3DAtVector3("SFX_Effect_Lifesteal", transform.position);
                            MasterAudio.PlaySound3DAtVector3AndForget("SFX_Boar_Lifesteal", transform.position);
                        }
                    }
                    else
                    {
                        AttackLogic(this.currentTarget, basicDamage, OnAttack, 9);

                        if (networkMountManager.IsLocalPlayer)
                        {
                            ParticleGenerator.Instance.Play(ParticleType.Hit_Boar, currentTarget.transform.position);
                        }
                        MasterAudio.PlaySound3DAtVector3AndForget("SFX_Boar_Attack", transform.position);
                    }
                }
                else
                {
                    if (mountStats.SkillReady(SkillType.GainLifeSteal))
                    {
                        // Offline, the heal equals the full hit damage and is added as an HP buff
                        // with duration -1, before the damage call.
                        mountBuffManager.AddBuff(MountBuff.Type.HP, basicDamage, -1f);

                        ParticleGenerator.Instance.Play(ParticleType.LifeSteal_Attacker, transform.position);
                        ParticleGenerator.Instance.Play(ParticleType.LifeSteal_Victim, currentTarget.transform.position);
                    }
                    AttackLogic(this.currentTarget, basicDamage, OnAttack, 0 );
                }
            }
            else
            {
                this.StopAttack();
            }
        }
    }
}
