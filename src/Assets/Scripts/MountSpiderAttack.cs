/*
 * Single-target poison attack. After the usual inactive and Targetable checks, the local player
 * sees hit effects and a Poisoned particle on the target, and then damage is applied. Targets off
 * the Destructible layer get a localized poison notification above them, and the poison sound
 * plays on every client.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using GA.Db;

namespace GA
{
    public class MountSpiderAttack : MountAttack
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


                if (networkMountManager.IsLocalPlayer)
                {
                    ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Spider, currentTarget.transform.position);
                    ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Generic, currentTarget.transform.position);
                    // Targets with no ParticleManager in their children simply skip the poison
                    // effect.
                    if (currentTarget.GetComponentInChildren<ParticleManager>() != null) {
                        currentTarget.GetComponentInChildren<ParticleManager>().PlayParticle(ParticleManager.Type.Poisoned);
                    }
                }

                AttackLogic(currentTarget, attackSettings.attackDamage, OnAttack, 10);
                // Objects on the Destructible layer take damage but get no poison text.
                if (currentTarget.gameObject.layer != LayerValues.Destructible) {
                    string tempPoison = I2.Loc.ScriptLocalization.Get("arena/condition_poison").ToUpper();
                    arenaNotification.ShowWorldSpaceNotification(tempPoison, currentTarget.transform, false);
                }

                MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Effect_Poison", transform);

            }
            else
            {
                this.StopAttack();
            }
        }
    }
}
