/*
 * Area attack: every entry in currentTargets takes base damage and shows a generic hit particle,
 * and an empty list stops the attack.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

namespace GA
{
    public class MountHorseAttack : MountAttack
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
                    AttackLogic(currentTargets[i], attackSettings.attackDamage, OnAttack, 0);
                    // Unlike most hit effects in these attacks, this particle plays on every
                    // client, not only for the local player.
                    ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Generic, currentTargets[i].transform.position);
                }
            }
            else
            {
                this.StopAttack();
            }
        }
    }
}
