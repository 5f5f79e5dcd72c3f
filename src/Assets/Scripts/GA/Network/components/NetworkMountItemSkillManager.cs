/*
 * Runs the item (potion) skills of one mount. Calls that arrive by skill id look up the Skill on
 * MountStats and start or stop its effects, while FixedUpdate counts each skill's active time and
 * cooldown. Starting a skill plays a sound and particles, then applies a buff, a cooldown reset, a
 * notification or a retreat request depending on its type. Stopping a PotionHeal ends its particle
 * and puts it on cooldown. Setup waits 0.5 s after each enable, and only the local player's mount
 * gets the item button UI and sends retreat packets.
 */
using DarkTonic.MasterAudio;
using GA.Db;
using System.Collections;
using UnityEngine;

namespace GA
{
    public class NetworkMountItemSkillManager : MonoBehaviour
    {
        /// <summary>
        /// Holds the same array object as mountStats.ItemSkill.skillList once InitComponent runs;
        /// ItemSkillUpdate changes the Skill objects in it directly, and Skill must be a class for
        /// its foreach to assign their fields.
        /// </summary>
        public Skill[] skills;
        /// <summary>
        /// Loaded from Resources only on the local player's mount, so it stays null on remote
        /// copies.
        /// </summary>
        private GameObject itemBtn;
        private MountStats mountStats;

        private ArenaNotification arenaNotification;
        /// <summary>
        /// Kept from the PotionHeal start so OnPotionHealStopped can stop the effect before its own
        /// duration ends.
        /// </summary>
        private ParticleSystem healthRegenItemParticle;

        public delegate void EventHandler(Db.SkillType skillType);

        /// <summary>
        /// Raised with the skill's type when a cooldown finishes, and only on the local player's
        /// mount.
        /// </summary>
        public event EventHandler OnSkillReady;

        /// <summary>
        /// Removing before adding means a handler registered twice is still subscribed once, so it
        /// fires once per ready event.
        /// </summary>
        public void RegisterOnSkillReadyEvent(EventHandler temp)
        {
            OnSkillReady -= temp;
            OnSkillReady += temp;
        }

        public void UnRegisterOnSkillReadyEvent(EventHandler temp)
        {
            OnSkillReady -= temp;
        }

        public void OnItemSkillPreStarted(int skillID)
        {

        }

        /// <summary>
        /// The numeric id is cast to SkillType to find the Skill; setting activate is what lets
        /// ItemSkillUpdate start timing its effect.
        /// </summary>
        public void OnItemSkillStarted(int skillID)
        {
            Skill skill = mountStats.GetSkill((SkillType)skillID);
            skill.activate = true;
            ItemSkillLogic_OnStarted(skill);
        }

        /// <summary>
        /// The response-stop and the plain stop lead to the same PotionHeal handling; every other
        /// type is left to time out in ItemSkillUpdate.
        /// </summary>
        public void OnResItemSkillStopped(int skillID)
        {
            Skill skill = mountStats.GetSkill((SkillType)skillID);

            ItemSkillLogic_OnResStopped(skill);
        }

        public void OnItemSkillStopped(int skillID)
        {
            Skill skill = mountStats.GetSkill((SkillType)skillID);

            ItemSkillLogic_OnStopped(skill);
        }

        public void OnItemSkillCDStarted(Skill skill)
        {
            ItemSkillLogic_OnCDStarted(skill);
        }

        /// <summary>
        /// Remote copies still run the cooldown, but only the owning client raises OnSkillReady.
        /// </summary>
        public void OnItemSkillCDFinished(Skill skill)
        {
            if (mountStats.networkMountManager.IsLocalPlayer)
            {
                OnSkillReady(skill.skillType);
            }
        }

        /// <summary>
        /// The potion sound always plays first; the type then picks the effects, and a type not
        /// listed gets only the sound.
        /// </summary>
        public void ItemSkillLogic_OnStarted(Skill skill)
        {
            MasterAudio.PlaySoundAndForget("SFX_Item_UsePotion");

            switch (skill.skillType)
            {
                case SkillType.MoveSpeedUp:
                    ParticleGenerator.Instance.PlayAndFollow(ParticleType.Item_Activate_MoveSpeedUp, transform);
                    ParticleGenerator.Instance.PlayAndFollowAndRotate(ParticleType.Item_Effect_MoveSpeedUp, transform, skill.effect_duration);
                    // Dividing by 1f leaves the value unchanged and makes it a float; for example,
                    // a speed_plus of 2 gives a +2.0 BonusSpeed buff for effect_duration seconds.
                    mountStats.mountBuffManager.AddBuff(MountBuff.Type.BonusSpeed, skill.speed_plus / 1f, skill.effect_duration);

                    break;

                case SkillType.BonusDamage:
                    ParticleGenerator.Instance.PlayAndFollow(ParticleType.Item_Activate_BonusDamage, transform);
                    ParticleGenerator.Instance.PlayAndFollowAndRotate(ParticleType.Item_Effect_BonusDamage, transform, skill.effect_duration);
                    mountStats.mountBuffManager.AddBuff(MountBuff.Type.Damage, skill.damage, skill.effect_duration);

                    break;

                case SkillType.ResetCooldown:
                    ParticleGenerator.Instance.PlayAndFollow(ParticleType.Item_Activate_ResetCooldown, transform);
                    ParticleGenerator.Instance.PlayAndFollowAndRotate(ParticleType.Item_Effect_ResetCooldown, transform, skill.effect_duration);
                    arenaNotification.ShowWorldSpaceNotification(I2.Loc.ScriptLocalization.Get("arena/condition_cooldown_reset").ToUpper(), this.transform, false);
                    mountStats.ResetMountskillsCD();

                    break;

                case SkillType.Retreat:
                    ParticleGenerator.Instance.PlayAndFollow(ParticleType.Item_Activate_Retreat, transform);
                    ParticleGenerator.Instance.PlayAndFollowAndRotate(ParticleType.Item_Effect_Retreat, transform, skill.effect_duration);

                    arenaNotification.ShowWorldSpaceNotification(I2.Loc.ScriptLocalization.Get("arena/condition_retreat").ToUpper(), this.transform, false);

                    // The retreat is only requested over the network here, not applied to this
                    // mount.
                    OnPotionRetreatStarted();

                    break;

                case SkillType.Invulnerability:
                    ParticleGenerator.Instance.PlayAndFollow(ParticleType.Item_Activate_Invulnerability, transform);
                    ParticleGenerator.Instance.PlayAndFollowAndRotate(ParticleType.Item_Effect_Invulnerability, transform, skill.effect_duration);

                    arenaNotification.ShowWorldSpaceNotification(I2.Loc.ScriptLocalization.Get("arena/condition_shield").ToUpper(), this.transform, false);

                    break;

                case SkillType.PotionHeal:
                    ParticleGenerator.Instance.PlayAndFollow(ParticleType.Item_Activate_PotionHeal, transform);
                    // The returned system is stored so it can be stopped early; the other effects
                    // play out their full duration.
                    healthRegenItemParticle = ParticleGenerator.Instance.PlayAndFollow(ParticleType.Item_Effect_PotionHeal, transform, skill.effect_duration);

                    arenaNotification.ShowWorldSpaceNotification(I2.Loc.ScriptLocalization.Get("arena/condition_heal_regen").ToUpper(), this.transform, false);

                    OnPotionHealStarted();

                    break;
            }
        }

        public void ItemSkillLogic_OnResStopped(Skill skill)
        {
            switch (skill.skillType)
            {
                case SkillType.PotionHeal:
                    OnPotionHealStopped();
                    break;
            }
        }

        public void ItemSkillLogic_OnStopped(Skill skill)
        {
            switch (skill.skillType)
            {
                case SkillType.PotionHeal:
                    OnPotionHealStopped();
                    break;
            }
        }

        public void ItemSkillLogic_OnCDStarted(Skill skill)
        {
        }

        private void OnPotionHealStarted()
        {
            Debug.LogWarning("--->OnPotionHealStarted");
        }

        /// <summary>
        /// Ends the heal effect and moves the skill straight to cooling, so an early stop also
        /// starts its cooldown; calling it again just sets the same flags again.
        /// </summary>
        private void OnPotionHealStopped()
        {
            Debug.LogWarning("--->OnPotionHealStopped");
            Skill skill = mountStats.GetSkill(SkillType.PotionHeal);

            if (healthRegenItemParticle != null)
            {
                healthRegenItemParticle.Stop();
            }

            DeactivateItemSkill(skill);
        }

        private void OnPotionRetreatStarted()
        {
            Debug.LogWarning("--->OnPotionRetreatStarted");

            // Only the owning client sends ReqRetreatMount, so remote copies of this mount send no
            // request of their own.
            if (mountStats.networkMountManager.IsLocalPlayer)
            {
                Network.GAPacket gAReq = new Network.GAPacket(Network.CustomEventCode.ReqRetreatMount);
                Network.PhotonNetwork.Instance.Send(gAReq);
                DebugRoot.console().Print(">> [Send \"ReqRetreatMount\" packet]");
            }
        }

        /// <summary>
        /// Runs on every enable, so re-enabling the component repeats the delayed setup.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(InitComponent(0.5f));
        }

        /// <summary>
        /// After delay seconds, collects the references. With no item skills the component disables
        /// itself, which also stops FixedUpdate.
        /// </summary>
        private IEnumerator InitComponent(float delay)
        {
            yield return new WaitForSeconds(delay);

            mountStats = GetComponent<MountStats>();

            skills = mountStats.ItemSkill.skillList;

            arenaNotification = (ArenaNotification)FindObjectOfType(typeof(ArenaNotification));

            if (skills.Length == 0)
            {
                enabled = false;
                yield break;
            }

            if (mountStats.networkMountManager.IsLocalPlayer)
            {
                GenerateItemBtns();
            }

            yield break;
        }

        private void FixedUpdate()
        {
            ItemSkillUpdate();
        }

        /// <summary>
        /// Each fixed step, a cooling skill gains fixedDeltaTime × cooldown_charging_rate. For
        /// example, with cooldown 10, rate 2 and a 0.02 s step, it takes about 250 steps (5 s)
        /// before the counter is reset and the ready event fires. Cooling is checked first, so a
        /// skill never counts its effect time and its cooldown in the same step.
        /// </summary>
        private void ItemSkillUpdate()
        {
            if (skills.Length > 0)
            {
                foreach (var item in skills)
                {
                    if (item.cooling)
                    {
                        if (item.cooldown_counter < item.cooldown)
                        {
                            item.cooldown_counter += Time.fixedDeltaTime * item.cooldown_charging_rate;
                        }
                        else
                        {
                            item.cooldown_counter = 0;
                            item.cooling = false;
                            OnItemSkillCDFinished(item);
                        }
                    }
                    else
                    {
                        // An active skill gains plain fixedDeltaTime until it reaches
                        // effect_duration, then is deactivated and starts cooling. A deferred
                        // skill is not timed out here, so it stays active until something else
                        // deactivates it.
                        if (item.activate && !item.deferred)
                        {
                            if (item.duration_counter < item.effect_duration)
                            {
                                item.duration_counter += Time.fixedDeltaTime;
                            }
                            else
                            {
                                DeactivateItemSkill(item);
                                OnItemSkillCDStarted(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the effect timer and flips the skill from active to cooling. cooldown_counter is
        /// left as it is, which is 0 after each completed cooldown.
        /// </summary>
        private void DeactivateItemSkill(Skill skill)
        {
            skill.activate = false;
            skill.duration_counter = 0;
            skill.cooling = true;
        }

        /// <summary>
        /// Throws when the prefab is missing, which ends InitComponent at that point. The copy is
        /// parented to the mount so it moves with it.
        /// </summary>
        private void GenerateItemBtns()
        {
            itemBtn = Resources.Load("UIPrefab/root_NetworkItemUI") as GameObject;

            if (itemBtn == null)
            {
                throw new UnityException("need prefab : root_ItemUI");
            }

            GameObject temp = (GameObject)Instantiate(itemBtn);
            temp.transform.SetParent(transform);

            //調整按鈕位置
            temp.transform.localPosition = new Vector3(0, 1100, 0);
        }
    }
}
