/*
 * Single-target attack. Each auto-attack takes the target chosen by SetCurrentTarget and drops it,
 * stopping the attack, when it is inactive or not Targetable. Otherwise the local player sees
 * phoenix hit effects and the target takes base damage. Having no target at all also stops the
 * attack.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

namespace GA
{
    public class MountPhoenixAttack : MountAttack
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
                // An inactive target is cleared and the attack stopped before any effect or damage
                // happens.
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
                if (this.networkMountManager.IsLocalPlayer)
                {
                    ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Phoenix, currentTarget.transform.position);
                    ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Generic, currentTarget.transform.position);
                }

                AttackLogic(currentTarget, attackSettings.attackDamage, OnAttack, 1);
            }
            else
            {
                this.StopAttack();
            }
        }
    }
}
