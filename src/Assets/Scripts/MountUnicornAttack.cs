/*
 * Single-target attack: once SetCurrentTarget's choice is active and Targetable, the local player
 * sees unicorn hit effects and the target takes base damage. A missing, inactive or untargetable
 * target stops the attack, and the last two cases also clear currentTarget.
 */
using UnityEngine;

namespace GA
{
    public class MountUnicornAttack : MountAttack
    {
        public event EventHandler OnAttack;

        public override void RegisterOnAttackEvent(MountAttack.EventHandler temp)
        {
            this.OnAttack -= temp;
            this.OnAttack += temp;
        }

        protected override void AutoAttack()
        {
            this.SetCurrentTarget();

            // Object is destroyed, stop attacking
            if (currentTarget != null)
            {
                // The target is checked before any effect plays, so a disabled object never
                // receives particles or damage.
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

                // Hit effects play only for the local player; AttackLogic runs on every client.
                if (networkMountManager.IsLocalPlayer)
                {
                    ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Unicorn, currentTarget.transform.position);
                    ParticleGenerator.Instance.Play(Db. ParticleType.Hit_Generic, currentTarget.transform.position);
                }

                AttackLogic(currentTarget, attackSettings.attackDamage, OnAttack, 11);
            }
            else
            {
                this.StopAttack();
            }
        }
    }
}
