/*
 * Bear area attack that cripples each target before damaging it. Each target with a buff manager
 * gets a refreshable slow, scaled from that target's own move speed. The local player then sees
 * hit effects, and the hit is applied on every client.
 */
using UnityEngine;
using GA.Db;
using DarkTonic.MasterAudio;

namespace GA
{
    public class MountBearAttack : MountAttack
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
                    Skill skill = this.mountStats.GetSkill(SkillType.Cripple);

                    if (currentTargets[i].GetComponent<MountBuffManager>() != null)
                    {
                        float speed = currentTargets[i].GetComponent<MountSettings>().MovementSettings.moveSpeed;
                        // speed_plus is a percentage. With speed_plus 30 and a target moveSpeed of
                        // 5, speedMult is 0.3 and the buff value is -1.5, lasting effect_duration.
                        float speedMult = skill.speed_plus / 1 * 0.01f;

                        float effectValue = -speed * speedMult;
                        float buffDuration = skill.effect_duration;

                        currentTargets[i].GetComponent<MountBuffManager>().AddBuff_RefreshAble(MountBuff.Type.Cripple, effectValue, buffDuration);
                    }

                    // Particles play only for the local player's bear, while the damage call below
                    // runs on every client.
                    if (this.networkMountManager != null && this.networkMountManager.IsLocalPlayer)
                    {
                        ParticleGenerator.Instance.Play(ParticleType.Hit_Bear, currentTargets[i].transform.position);
                        ParticleGenerator.Instance.Play(ParticleType.Hit_Generic, currentTargets[i].transform.position);
                    }

                    AttackLogic(currentTargets[i], attackSettings.attackDamage, OnAttack, 7);
                }
            }
            else
            {
                this.StopAttack();
            }
        }
    }
}
