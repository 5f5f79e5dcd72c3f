/*
 * Drives a mount's skills as a small state machine over the Skill objects it shares with
 * MountStats. Input handlers set the charge, activate and deferred flags, and every physics step
 * moves each skill through its effect time and then its cooldown. Deferred skill types hold their
 * effect time until TriggerDeferredSkill clears the flag. A bear charge impact deals area damage
 * to nearby mounts and adds tutorial kill score. The skills array and the skill button UI are set
 * up in Start, so the handlers and BearChargeFeedback expect Start to have run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using GA.Db;
using DarkTonic.MasterAudio;

namespace GA
{
    public class MountSkillManager : MonoBehaviour
    {
        MeshRenderer mr;
        SkinnedMeshRenderer sm;
        CanvasRenderer cr;

        [SerializeField]
        ParticleManager particleManager = null;
        [SerializeField]
        GameObject skillBtns = null;

        MountStats mountStats = null;
        Skill[] skills = null;
        GameObject instance = null;
        MountManager mountManager = null;

        /// <summary>
        /// Seconds since the last tutorial fire path was planted; reset after each plant and on
        /// every skill release.
        /// </summary>
        float dragonFireTimer = 0;           //drgon skill_fire delay
        [Header("Tutorial")]
        float dragonFirePatchDelay = 0.33f;           //drgon skill_fire delay

        public event EventHandler OnSkill;
        public delegate void EventHandler();
        /// <summary>
        /// Removing first keeps a handler from being subscribed twice when it is registered
        /// repeatedly.
        /// </summary>
        public void RegisterOnSkillEvent(EventHandler temp)
        {
            OnSkill -= temp;
            OnSkill += temp;
        }
        public void UnRegisterOnSkillEvent(EventHandler temp)
        {
            OnSkill -= temp;
        }

        /// <summary>
        /// Press-down handler. Out-of-range indexes are ignored, and a skill that is cooling or
        /// already active does not start. Only one of the thunder, started-particle or charge
        /// branches runs, checked in that order, so a Charge skill with a positive effect_duration
        /// takes the particle branch instead.
        /// </summary>
        public void OnPress_Skill(int skillIndex)
        {
            //防呆 : 冷卻結束時才能按下
            if (skills.Length > skillIndex)
            {
                if (!skills[skillIndex].cooling && !skills[skillIndex].activate)
                {
                    if (IsChargeSkill(skills[skillIndex]))//按住技能者
                    {
                        skills[skillIndex].charge = true;
                    }
                    if (skills[skillIndex].skillType == Db.SkillType.BoltForm)
                    {
                        GameObject thunder = Instantiate(Resources.Load("Zone/Zone_Thunder")) as GameObject;
                        thunder.GetComponent<ZoneObject>().ThunderSetup(gameObject, new Vector3(10f, 100f,skills[skillIndex].offset_distance));
                        MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Horse_SkillStarted", transform);
                    }
                    else if (skills[skillIndex].effect_duration > 0 && particleManager != null) //按下就開始技能的立即開火
                    {
                        particleManager.PlayParticle(ParticleManager.Type.Skill_Started, skills[skillIndex].effect_duration);
                    }
                    else if(skills[skillIndex].skillType == Db.SkillType.Charge)
                    {
                        // deferred stops SkillUpdate from counting this skill's effect time.
                        skills[skillIndex].deferred = true;

                        //起跳
                        GetComponent<MountMovement>().Tutorial_SetCharging();
                        BearChargeFeedback(true);
                        particleManager.PlayParticle(ParticleManager.Type.Skill_Started, -1);
                    }
                    //技能SFX
                    if(skills[skillIndex].skillType == Db.SkillType.Firewall)
                    {
                        MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Dragon_SkillStarted", transform);
                    }
                    else if(skills[skillIndex].skillType == Db.SkillType.GainLifeSteal)
                    {
                        MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Boar_SkillStarted", transform);
                    }
                }
                else if(skills[skillIndex].cooling)
                {
                    // Only a cooling skill brings up the wait-for-cooldown help; a press while the
                    // skill is active but not cooling does nothing.
                    TutorialManager.Instance.ShowHelp_WaitForCooldown();
                }
            }
        }
        /// <summary>
        /// Release handler. A skill marked charge on press becomes active here, and deferred types
        /// are also marked deferred. Otherwise, for the player's dragon, attack is turned back on
        /// after OnClick_Skill turned it off. The fire timer resets on every release, even for an
        /// out-of-range index.
        /// </summary>
        public void OnExit_Skill(int skillIndex)
        {
            if (skills.Length > skillIndex)
                if (skills[skillIndex].charge)
                {
                    skills[skillIndex].charge = false;
                    if (IsDeferredSkill(skills[skillIndex]))//放開才開始技能
                    {
                        skills[skillIndex].deferred = true;
                    }
                    skills[skillIndex].activate = true;
                }
                else if (mountStats.MountType == MountType.Dragon && GetComponent<MountManager>().isPlayer)
                {
                    GetComponent<MountAttack>().enabled = true;
                }
            dragonFireTimer = 0;
        }
        /// <summary>
        /// instance exists only for a local mount, so calling this on any other mount throws.
        /// </summary>
        public void BearChargeFeedback(bool blockSkillBtn)
        {
            instance.GetComponentInChildren<SkillBtnLogic>().DisplayUnclickable(blockSkillBtn);
        }
        public void ForceSkillRefresh()
        {
            instance.GetComponentInChildren<SkillBtnLogic>(true).ForceRefresh_Tutorial();
        }
        /// <summary>
        /// Looks at every object tagged MountRoot and damages each one closer than 5 units, other
        /// than this mount, by the first skill's damage. A target counts as a kill only if its HP
        /// has reached 0 and it is not already in the Die state. The score is 50 + damage / 20, so
        /// 400 damage gives 70.
        /// </summary>
        public void OnBearChargeImpact()
        {
            particleManager.StopParticle(ParticleManager.Type.Skill_Started);

            GameObject zone = Instantiate(Resources.Load("Zone/Zone_Impact")) as GameObject;
            zone.GetComponent<ZoneObject>().Setup(gameObject);

            ////MountSFX
            MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Bear_Impact", transform);
            //Shake camera
            if (this.mountStats.mountManager.isPlayer)
                MountCamera.Shake("BearChargeImpact");

            //AOE攻擊型技能, 擊殺加分
            GameObject[] mountRoots = GameObject.FindGameObjectsWithTag("MountRoot");
            for (int iMount = 0; iMount < mountRoots.Length; iMount++)
            {
                float distance = Vector3.Distance(mountRoots[iMount].transform.position, transform.position);
                if (distance < 5 && gameObject != mountRoots[iMount])//AOE and, NOT SELF!
                {
                    MountStats mount = mountRoots[iMount].GetComponent<MountStats>();
                    float skillDamage = skills[0].damage;
                    mount.TakeDamage(skillDamage);
                    if (mount.Hp <= 0 && mount.mountManager.mountState != MountState.Die)
                    {
                        print(mountRoots[iMount].name + " KILLED BY BEAR CHARGE!");
                        MountManager attackerMountManager = gameObject.GetComponent<MountManager>();
                        TutorialManager.Instance.AddTutorialScore(attackerMountManager.battlerId, 50 + skillDamage / 20);
                        attackerMountManager.IncreaseKillStreak(false);
                        TutorialManager.Instance.PlayCrowdCheer_Kill();
                    }
                }
            }
            BearChargeFeedback(false);
        }

        /// <summary>
        /// Tap handler: activates the skill at once, marks deferred types as deferred and clears
        /// charge for Charge skills. The player's dragon also gets a 1.5 BonusSpeed buff for the
        /// skill's effect_duration, and its attack is turned off until OnExit_Skill.
        /// </summary>
        public void OnClick_Skill(int skillIndex)
        {
            //防呆 : 冷卻結束時才能按下
            if (skills.Length > skillIndex && !skills[skillIndex].cooling && !skills[skillIndex].activate)
            {
                skills[skillIndex].activate = true;

                if (IsDeferredSkill(skills[skillIndex])) //延遲執行者
                {
                    skills[skillIndex].deferred = true;
                }
                if (IsChargeSkill(skills[skillIndex]))//按住技能者
                {
                    skills[skillIndex].charge = false;
                }
                if (mountStats.MountType == MountType.Dragon && GetComponent<MountManager>().isPlayer)
                {
                    mountStats.mountBuffManager.AddBuff(MountBuff.Type.BonusSpeed, 1.5f, skills[skillIndex].effect_duration);
                    GetComponent<MountAttack>().enabled = false;
                }
            }
        }

        /// <summary>
        /// Clears deferred only on skills of the given type that are deferred types, which lets
        /// SkillUpdate start counting their effect time; other types are left as they are.
        /// </summary>
        public void TriggerDeferredSkill(Db.SkillType type)
        {
            foreach (Skill skill in skills)
                if (skill.skillType == type && IsDeferredSkill(skill))
                {
                    skill.deferred = false;
                }
        }

        /// <summary>
        /// skills is the same array MountStats exposes, so flag and counter changes made here are
        /// also seen through MountStats. particleManager is replaced by the one found in children,
        /// overriding the inspector value.
        /// </summary>
        void Start()
        {
            mountStats = GetComponent<MountStats>();
            skills = mountStats.Skill.skillList;

            InitSkillBtns();
            particleManager = GetComponentInChildren<ParticleManager>();

            mountManager = GetComponent<MountManager>();
        }
        void FixedUpdate()
        {
            SkillUpdate();
        }
        /// <summary>
        /// While the component is disabled, no FixedUpdate runs. Cooling skills and non-deferred
        /// ones are put into cooling with a counter of 999, so once re-enabled the first
        /// SkillUpdate ends their cooldown whenever cooldown is 999 or less. Skills that are
        /// deferred and not cooling are left untouched.
        /// </summary>
        void OnDisable()
        {
            print("Skill disabled");
            //最終技能啟動中, 重置全部技能的冷卻
            foreach (Skill skill in skills)
                if (skill.cooling)
                {
                    skill.cooldown_counter = 999; //程式會直接跳過冷卻計算
                    skill.cooling = true;
                    skill.activate = false;

                    if (IsDeferredSkill(skill))//不等待器者
                    {
                        skill.deferred = false;
                    }
                }
                else if (!skill.deferred)
                {
                    skill.cooldown_counter = 999; //程式會直接跳過冷卻計算
                    skill.cooling = true;
                    skill.activate = false;
                }
        }

        /// <summary>
        /// Builds the skill button UI only for the local mount and parents it to this mount; a
        /// missing prefab throws.
        /// </summary>
        void InitSkillBtns()
        {
            if (mountStats.localMount)
            {
                if (skillBtns == null)
                    throw new UnityException("need prefab : root_skills");

                instance = Instantiate(skillBtns);
                instance.transform.SetParent(transform);

                instance.transform.localPosition = new Vector3(0, 1000, 0);
            }
        }

        /// <summary>
        /// Returns every skill to idle: counters at zero, not cooling, not active, and deferred
        /// cleared for deferred types.
        /// </summary>
        public void ForceResetSkills_Tutorial()
        {
            foreach (Skill skill in skills)
            {
                skill.duration_counter = 0;
                skill.cooldown_counter = 0;
                skill.cooling = false;
                skill.activate = false;
                if (IsDeferredSkill(skill))
                {
                    skill.deferred = false;
                }
            }
        }

        /// <summary>
        /// For each skill, cooling is checked first, so a skill is never advanced as both active
        /// and cooling in one step. Cooling adds fixedDeltaTime per step, tripled under the
        /// cooldown reduction buff. With a cooldown of 6 and a step of 0.02 that takes 300 steps,
        /// or 100 with the buff, and the first step that finds the counter at or past cooldown
        /// resets it and ends cooling. An active, non-deferred skill adds to its effect time until
        /// effect_duration, then switches to cooling.
        /// </summary>
        void SkillUpdate()
        {
            if (skills.Length > 0)
                foreach (Skill skill in skills)
                {
                    if (skill.cooling)
                    {
                        if (skill.cooldown_counter < skill.cooldown)
                        {
                            int timeScale = 1;
                            if (mountManager.hasCooldownReductionBuff)
                                timeScale = 3;

                            skill.cooldown_counter += Time.fixedDeltaTime * timeScale;
                        }
                        else
                        {
                            skill.cooldown_counter = 0;
                            skill.cooling = false;

                            if (IsDeferredSkill(skill))
                            {
                                skill.deferred = false;
                            }
                        }
                    }
                    else if (skill.activate && !skill.deferred)
                    {
                        if (skill.duration_counter < skill.effect_duration)
                        {
                            skill.duration_counter += Time.fixedDeltaTime;//技能執行中

                            if (skill.skillType == SkillType.Firewall)
                            {
                                // Only in the Tutorial scene, a firewall skill plants a fire path
                                // each time the timer passes dragonFirePatchDelay.
                                if (SceneManager.GetActiveScene().name == "Tutorial")
                                {
                                    if (dragonFireTimer > dragonFirePatchDelay)
                                    {
                                        PlantFireWall();
                                        dragonFireTimer = 0;
                                    }
                                    else
                                        dragonFireTimer += Time.deltaTime;
                                }
                            }
                        }
                        else//進入冷卻
                        {
                            skill.duration_counter = 0;
                            skill.activate = false;
                            skill.cooling = true;
                        }
                    }
                }
        }
        public void PlantFireWall()//插火焰牆椿
        {
            ParticleGenerator.Instance.Play(ParticleType.FirePath_Tutorial,gameObject.transform.position, 6);
        }
        /// <summary>
        /// Five types wait for TriggerDeferredSkill before their effect time runs; Charge is not
        /// among them.
        /// </summary>
        bool IsDeferredSkill(Skill skill)
        {
            if (skill.skillType == SkillType.BoltForm)
                return true;
            else if (skill.skillType == SkillType.DiveForward)
                return true;
            else if (skill.skillType == SkillType.Pounce)
                return true;
            else if (skill.skillType == SkillType.ITM_BlinkBackward)
                return true;
            else if (skill.skillType == SkillType.ITM_PctDamage)
                return true;
            return false;
        }
        bool IsChargeSkill(Skill skill)
        {
            if (skill.skillType == SkillType.Charge)//技能類型
                return true;
            return false;
        }
    }
}
