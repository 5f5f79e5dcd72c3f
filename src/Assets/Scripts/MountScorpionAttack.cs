/*
 * Single-target attack with a sting every few hits. Each basic hit raises basicAttackCounter, and
 * once it reaches stingThreshold the next auto-attack is a sting. A sting plays the tail effects
 * and, for the local player, sends a UseSkill packet and starts the skill locally instead of
 * calling AttackLogic. FixedUpdate runs the base update and then StingExpireChecker, which drops a
 * pending sting that goes unused for stingExpireThreshold seconds.
 */
using UnityEngine;
using GA;
using GA.Network;
using DarkTonic.MasterAudio;

namespace GA
{
    public class MountScorpionAttack : MountAttack
    {
        [SerializeField]
        private ParticleSystem stingParticle;

        /// <summary>
        /// The number of basic hits before a sting: with the default of 2, the first two
        /// auto-attacks are basic and the third stings.
        /// </summary>
        [SerializeField]
        private int stingThreshold = 2;
        [SerializeField]
        private float stingExpireThreshold = 2f;

        private int basicAttackCounter = 0;
        private float stingExpireCounter = 0f;


        public event EventHandler OnAttack;

        public override void RegisterOnAttackEvent(MountAttack.EventHandler temp)
        {
            this.OnAttack -= temp;
            this.OnAttack += temp;
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            StingExpireChecker();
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

                // A sting resets the count, so basic hits start building toward the next sting
                // again.
                if (IsStingAttack())
                {
                    basicAttackCounter = 0;

                    stingParticle.Play();
                    MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Scorpion_TailAttack", transform);
                    this.mountStats.mountAnimManager.PlayAnim(MountAnim.Sting);

                    if (networkMountManager.IsLocalPlayer)
                    {
                        // The packet carries the client match time, skill code 28 and a zero byte,
                        // in that order; the same code goes to Attacker_OnSkillStarted.
                        GA.Network.GAPacket packet
                        = new GA.Network.GAPacket(GA.Network.CustomEventCode.UseSkill);
                        packet.SetLong(MatchEnvironmentVar.ClientTime);
                        int skillCode = 28;
                        packet.SetInt(skillCode);
                        packet.SetByte(0);
                        GA.Network.PhotonNetwork.Instance.Send(packet);
                        GA.Network.PhotonNetwork.Instance.LocalPlayer.Attacker_OnSkillStarted(skillCode);
                    }
                }
                else
                {
                    // The count rises only after the target checks pass, so attacks on invalid
                    // targets never build toward a sting.
                    basicAttackCounter++;

                    if (networkMountManager.IsLocalPlayer)
                    {
                        ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Scorpion, currentTarget.transform.position);
                        ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Generic, currentTarget.transform.position);
                    }

                    AttackLogic(currentTarget, attackSettings.attackDamage, OnAttack, 12);
                }
            }
            else
            {
                this.StopAttack();
            }
        }
        private void StingExpireChecker()
        {
            if (IsStingAttack())
            {
                // Counts physics time only while a sting is pending, and clears it otherwise. With
                // the defaults, two basic hits followed by 2 seconds without an auto-attack reset
                // the counter, so the sting is lost and counting starts over.
                if (stingExpireCounter >= stingExpireThreshold)
                {
                    ResetScorpionAttack();
                }
                else
                {
                    stingExpireCounter += Time.fixedDeltaTime;
                }
            }
            else
            {
                stingExpireCounter = 0f;
            }
        }

        private bool IsStingAttack()
        {
            bool isSting = false;

            if (basicAttackCounter >= stingThreshold)
            {
                isSting = true;
            }

            return isSting;
        }
        private void ResetScorpionAttack()
        {
            stingExpireCounter = 0f;
            basicAttackCounter = 0;
        }
    }
}
