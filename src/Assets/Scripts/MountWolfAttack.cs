/*
 * Single-target attack with a backstab bonus and a stealth blink. PostStart collects the
 * InvisibleHelper components on the wolf mesh and the rider body. Each auto-attack validates the
 * target and raises damage when a non-destructible target is hit from behind. It then asks the
 * first helper to blink and applies the damage, with hit effects for the local or offline player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GA.Db;

namespace GA
{

    public class MountWolfAttack : MountAttack
    {
        [SerializeField]
        List<InvisibleHelper> invisibleHelpers;

        public event EventHandler OnAttack;

        public override void RegisterOnAttackEvent(MountAttack.EventHandler temp)
        {
            this.OnAttack -= temp;
            this.OnAttack += temp;
        }

        /// <summary>
        /// Keeps only children named exactly mesh_Wolf or HumanRider_Body, in
        /// GetComponentsInChildren order, and replaces any list set in the Inspector.
        /// </summary>
        protected override IEnumerator PostStart()
        {
            invisibleHelpers = new List<InvisibleHelper>();
            InvisibleHelper[] childs = GetComponentsInChildren<InvisibleHelper>();

            foreach (InvisibleHelper c in childs)
            {
                if (c.transform.name == "mesh_Wolf")
                {
                    invisibleHelpers.Add(c);
                    continue;
                }
                if (c.transform.name == "HumanRider_Body")
                {
                    invisibleHelpers.Add(c);
                    continue;
                }
            }
            yield break;
        }

        protected override void AutoAttack()
        {
            this.SetCurrentTarget();

            // Object is destroyed, stop attacking
            if (currentTarget != null)
            {
                if (!currentTarget.gameObject.activeInHierarchy)
                {
                    currentTarget = null;
                    this.StopAttack();
                    return;
                }

                // Target's not viable
                if (!this.Targetable(currentTarget))
                {
                    currentTarget = null;
                    this.StopAttack();
                    return;
                }

                float damage = attackSettings.attackDamage;

                // Destructible objects take plain damage and play no attack sound.
                if (currentTarget.GetComponent<DestructibleObject>() == null){
                    if (IsFromBack(currentTarget)) {
                        Skill skill = mountStats.GetSkill(SkillType.Backstab);
                        // The skill damage is a percentage bonus: with base damage 20 and a skill
                        // damage of 100, the hit deals 40.
                        damage += damage * (skill.damage / 100);

                        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3AndForget("SFX_Wolf_CriticalAttack", transform.position);
                    }
                    else {
                        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3AndForget("SFX_Wolf_Attack", transform.position);
                    }
                }

                // The blink only shows while the first helper's part is hidden.
                WolfAttackBlink();

                AttackLogic(currentTarget, damage, OnAttack, 2);

                // Effects play for the local network player, or for an offline mount flagged as
                // the player.
                if ((networkMountManager != null && networkMountManager.IsLocalPlayer) ||
                    (mountManager != null && mountManager.isPlayer)
                    )  {
                    ParticleGenerator.Instance.Play(ParticleType.Hit_Wolf, currentTarget.transform.position);
                    ParticleGenerator.Instance.Play(ParticleType.Hit_Generic, currentTarget.transform.position);
                }
            }
            else
            {
                this.StopAttack();
            }
        }

        private void WolfAttackBlink() {
            // A list that never received a helper has capacity 0, so the blink is skipped.
            if (invisibleHelpers.Capacity == 0) return;
            invisibleHelpers[0].BlinkStart();
        }
    }

}
