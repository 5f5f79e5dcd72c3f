/*
 * Area attack whose damage falls off with distance. Each target in currentTargets takes double,
 * one-and-a-half or plain base damage, depending on its distance as a share of attackRange. Hit
 * effects play for the local player, and an empty target list stops the attack.
 */
using UnityEngine;
using GA.Db;
using DarkTonic.MasterAudio;

namespace GA
{
    public class MountShotGunAttack : MountAttack
    {
        public event EventHandler OnAttack;

        public override void RegisterOnAttackEvent(MountAttack.EventHandler temp)
        {
            this.OnAttack -= temp;
            this.OnAttack += temp;
        }

        protected override void AutoAttack()
        {
            if (currentTargets.Count > 0)
            {

                for (int i = 0; i < currentTargets.Count; i++)
                {

                    float dist = TargetDistance(currentTargets[i]);

                    // Bands are fractions of attackRange. With range 10 and base damage 8, a
                    // target at 4 takes 16, a target at 6 takes 12, and a target beyond 7.5 takes
                    // 8. A boundary falls into the closer band, so a target at exactly 5 takes 16.
                    float range1 = attackSettings.attackRange * 0.5f;
                    float range2 = attackSettings.attackRange * 0.75f;

                    float damage;
                    if (dist <= range1)
                    {
                        damage = attackSettings.attackDamage * 2f;

                    }
                    else if (dist > range1 && dist <= range2)
                    {
                        damage = attackSettings.attackDamage * 1.5f;
                    }
                    else
                    {
                        damage = attackSettings.attackDamage;
                    }

                    // Without a network manager the effects are skipped, but damage is still
                    // dealt.
                    if (networkMountManager != null )
                    {
                        if (networkMountManager.IsLocalPlayer)
                        {
                            ParticleGenerator.Instance.Play(Db. ParticleType.Hit_Dragon, currentTargets[i].transform.position);
                            ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Generic, currentTargets[i].transform.position);
                        }
                    }

                    AttackLogic(currentTargets[i], damage, OnAttack, 6);
                }
            }
            else
            {
                this.StopAttack();
            }
        }
    }
}
