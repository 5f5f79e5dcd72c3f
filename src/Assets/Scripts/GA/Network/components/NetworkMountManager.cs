/*
 * Turns network and local events for one mount into animation, particles, sound, camera shake and
 * UI. Update runs a small state machine: Hp at or below zero moves the mount to Die, otherwise the
 * local player's mount picks Move or Idle from its movement, and SwitchState acts only on a
 * change. On death the mount's control components are disabled and effects play; after 1.3 s the
 * local player returns to the mount menu and the object is destroyed. Skill hits from other
 * players stun or flash the mount and show damage numbers on the attacker's client. IsLocalPlayer
 * is set from outside and gates the actions meant only for the owning player.
 */
using GA.Db;
using GA.Network;
using System.Collections;
using UnityEngine;

namespace GA
{
    public class NetworkMountManager : MonoBehaviour, IMountNetworkHandler
    {
        /// <summary>
        /// buffID and duration are passed through to subscribers unchanged.
        /// </summary>
        public delegate void BuffPickupEvent(int buffID, float duration);

        [SerializeField]
        private MountState mountState;

        [SerializeField]
        private MountStats mountStats;

        [SerializeField]
        private MountMovement mountMovement;

        [SerializeField]
        private ParticleManager particleManager;

        [SerializeField]
        private StatsBar mountStatBar;

        [SerializeField]
        private FlashEffectHandler flashEffectHandler;
        private ArenaNotification arenaNotification;

        /// <summary>
        /// Stays -1 until SetCurMountLevel is called; it is passed on as the level whenever damage
        /// numbers are shown.
        /// </summary>
        private int currnetMountLevel = -1;

        public int PeerID;

        /// <summary>
        /// Explicit interface member that returns the public field, so both routes give the same
        /// id.
        /// </summary>
        int IMountNetworkHandler.PeerID { get { return PeerID; } }

        /// <summary>
        /// When this is false, camera shake, the mount menu and retreat packets are skipped.
        /// </summary>
        public bool IsLocalPlayer
        {
            get;
            set;
        }

        public MountState GetCurrMountState
        {
            get
            {
                return mountState;
            }
        }

        public event BuffPickupEvent OnBuffPickupEvent;

        /// <summary>
        /// Remove-then-add keeps one subscription per handler even if it is registered repeatedly.
        /// </summary>
        public void RegisterOnBuffPickupEvent(BuffPickupEvent temp)
        {
            OnBuffPickupEvent -= temp;
            OnBuffPickupEvent += temp;
        }

        public void UnRegisterOnBuffPickupEvent(BuffPickupEvent temp)
        {
            OnBuffPickupEvent -= temp;
        }

        public void OnBuffPickup(int buffID, float duration)
        {
            // Copying the delegate to a local before the null check means an unsubscribe between
            // the check and the call cannot lead to a null call.
            BuffPickupEvent handler = OnBuffPickupEvent;
            if (handler != null)
                handler(buffID, duration);
        }

        public void OnIdle()
        {
            mountStats.mountAnimManager.PlayAnim(MountAnim.Idle);
        }

        public void OnMove()
        {
            mountStats.mountAnimManager.PlayAnim(MountAnim.Move);
        }

        /// <summary>
        /// Dust plays only for the five listed melee types. The sound is keyed by the type's name,
        /// so a Bear plays "SFX_Bear_Attack".
        /// </summary>
        public void OnAttack()
        {
            mountStats.mountAnimManager.PlayAnim(MountAnim.Attack);
            particleManager.PlayParticle(ParticleManager.Type.Attack, -1);

            if(mountStats.MountType == MountType.Bear ||
               mountStats.MountType == MountType.Boar ||
               mountStats.MountType == MountType.Scorpion ||
               mountStats.MountType == MountType.Wolf ||
               mountStats.MountType == MountType.Unicorn)
            ParticleGenerator.Instance.PlayAndFollowAndRotate(ParticleType.MeleeAttackDust, transform);

            string prefix = mountStats.MountType.ToString();

            // 排除野猪與狼群，因為它們的 AttackBegin （第一段攻擊）需要播放兩次
            if (!prefix.Contains("Boar") && !prefix.Contains("Wolf"))
                DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3AndForget("SFX_" + prefix + "_Attack", transform.position);

            if (IsLocalPlayer)
            {
                MountCamera.Shake("AttackLight");
            }
        }

        /// <summary>
        /// hitParticleId is cast straight to ParticleType, so the default 0 plays whichever type
        /// has value 0; the generic hit particle plays on every call as well.
        /// </summary>
        public void OnDamage(byte hitParticleId = 0)
        {
            ParticleGenerator.Instance.Play((ParticleType)hitParticleId, transform.position);
            ParticleGenerator.Instance.Play(ParticleType.Hit_Generic, transform.position);
            if(hitParticleId == (byte)ParticleType.Hit_Poison)
            {
                particleManager.PlayParticle(ParticleManager.Type.Poisoned, -1);
            }

            // A mount with a Speedup skill gets a refreshable BonusSpeed buff of speed_plus for
            // effect_duration seconds each time it is hit.
            if (mountStats.GetSkill(SkillType.Speedup) != null)
            {
                Skill skill = mountStats.GetSkill(SkillType.Speedup);
                GetComponent<MountBuffManager>().AddBuff_RefreshAble(MountBuff.Type.BonusSpeed, skill.speed_plus, skill.effect_duration);
            }
        }

        /// <summary>
        /// Disables movement, attack and both skill managers where present, so the dying mount
        /// stops acting before the effects play.
        /// </summary>
        public void OnDead()
        {
            if (GetComponent<MountMovement>() != null)
            {
                GetComponent<MountMovement>().enabled = false;
            }

            if (GetComponent<MountAttack>() != null)
            {
                GetComponent<MountAttack>().enabled = false;
            }

            if (GetComponent<NetworkMountSkillManager>() != null)
            {
                GetComponent<NetworkMountSkillManager>().enabled = false;
            }

            if (GetComponent<NetworkMountItemSkillManager>() != null)
            {
                GetComponent<NetworkMountItemSkillManager>().enabled = false;
            }

            mountStats.mountAnimManager.PlayAnim(MountAnim.Die);
            particleManager.PlayParticle(ParticleManager.Type.Die, -1);
            if (IsLocalPlayer)
            {
                MountCamera.Shake("DeathInitial");
            }

            //播放音效
            string mtType_str = gameObject.GetComponent<MountSettings>().MountType.ToString();
            // The death sound is keyed by the type name from MountSettings, for example
            // "SFX_Wolf_Death"; only the owning player hears the crowd sound.
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3("SFX_" + mtType_str + "_Death", transform.position);
            if (IsLocalPlayer)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("SFX_Crowd_Death");
            }

            // 這邊進行分支
            if (mountStats.GetSkill(SkillType.DiveForward) != null)
            {
                // The dive starts through NetworkMountSkillManager even though that component was
                // disabled above; disabling a MonoBehaviour stops its Unity callbacks, not direct
                // method calls.
                Skill skillDive = mountStats.GetSkill(SkillType.DiveForward);

                // 如果目前並不在冷卻狀態，可以發動DiveForward
                if (!skillDive.cooling)
                {
                    GetComponent<NetworkMountSkillManager>().OnSkillStarted((int)SkillType.DiveForward);
                }
            }
        }

        /// <summary>
        /// Runs after the die delay; the local player is sent back to the mount menu.
        /// </summary>
        public void OnDeadFinish()
        {
            ParticleGenerator.Instance.Play(ParticleType.Mount_Disappear, transform.position);
            if (IsLocalPlayer)
            {
                MountCamera.Shake("DeathDisappear");
                OpenMountselectUI();
            }
        }

        /// <summary>
        /// Also removes this PeerID from the MountsContainer list on the object named
        /// "PhotonMatchController".
        /// </summary>
        private void OpenMountselectUI()
        {
            BattleSceneUIManager.Instance.OpenUI(eUI.kMountMenu);
            Debug.Log("return to MountSelectionState");
            GameObject.Find("PhotonMatchController").GetComponent<MountsContainer>().mountObjectList.Remove(PeerID);
        }

        /// <summary>
        /// A hit whose attacker id equals this mount's own GapInfo.peerId is logged and ignored.
        /// Damage numbers appear only when the attacker's mount is the local one, so each client
        /// shows only the hits it dealt.
        /// </summary>
        public void OnSkillEffect(int attackerPeerId, int skillID, float damage)
        {
            if (GetComponent<MountInitializer>() != null)
            {
                if (attackerPeerId == GetComponent<MountInitializer>().GapInfo.peerId)
                {
                    Debug.LogWarning("-->Wrong effect msg!");
                    Debug.LogWarning("-->AttackerPeerId:" + attackerPeerId + " SkillID:" + skillID);
                    return;
                }
            }

            GAPlayer gap = (GAPlayer)PhotonNetwork.Instance.LocalRoom.GetPlayer(attackerPeerId);

            switch ((Db.SkillType)skillID)
            {
                case Db.SkillType.BurrowStrike:
                    // The stun length is read from SkillTable at level 1, whatever the attacker's
                    // actual skill level.
                    int skillLevel = 1;

                    float stunDuration = SkillTable.GetData(skillID, skillLevel).effect_duration;

                    GetComponent<MountStunHelper>().Stun(stunDuration);
                    Debug.LogWarning("[stunDuration]" + stunDuration);

                    flashEffectHandler.Activate("HitHeavy");

                    if (gap.networkMountManager.IsLocalPlayer)
                        arenaNotification.ShowDamageNumber((int)damage, mountStats.networkMountManager.currnetMountLevel, transform.position, DamageNumberNotification.DigitColors.HeavyAttack);

                    break;

                case Db.SkillType.RainbowBeam:

                    ParticleGenerator.Instance.Play(ParticleType.Hit_RainbowBeam, transform.localPosition);
                    flashEffectHandler.Activate("HitHeavy");
                    if (gap.networkMountManager.IsLocalPlayer)
                        arenaNotification.ShowDamageNumber((int)damage, mountStats.networkMountManager.currnetMountLevel, transform.position, DamageNumberNotification.DigitColors.HeavyAttack);
                    break;

                case Db.SkillType.Sting:

                    ParticleGenerator.Instance.Play(ParticleType.Hit_Sting, transform.localPosition);
                    flashEffectHandler.Activate("HitHeavy");
                    if (gap.networkMountManager.IsLocalPlayer)
                        arenaNotification.ShowDamageNumber((int)damage, mountStats.networkMountManager.currnetMountLevel, transform.position, DamageNumberNotification.DigitColors.HeavyAttack);
                    break;

                // BoltForm hits have no reaction here.
                case Db.SkillType.BoltForm:
                    break;
            }
        }

        /// <summary>
        /// Replaces the serialized mountStats and particleManager with components found on this
        /// object, so inspector values for them are not used.
        /// </summary>
        private void Awake()
        {
            mountStats = GetComponent<MountStats>();

            particleManager = GetComponentInChildren<ParticleManager>();

            arenaNotification = (ArenaNotification)FindObjectOfType(typeof(ArenaNotification));
        }

        /// <summary>
        /// Creates this mount's stats bar UI and fills in the movement and flash references.
        /// </summary>
        private void Start()
        {
            //进度条
            mountStatBar = InstantiateManager.Instance.Inst_MountStatsUI(this.gameObject);
            mountMovement = GetComponent<MountMovement>();
            flashEffectHandler = GetComponent<FlashEffectHandler>();
        }

        private void Update()
        {
            MatchEndCheck();
            MountStateChecker();
        }

        /// <summary>
        /// Without a BattleSceneManager the check is skipped; once the match timer has finished,
        /// MountAttack is disabled again every frame.
        /// </summary>
        private void MatchEndCheck()
        {
            if (BattleSceneManager.Instance == null)
            {
                return;
            }
            if (BattleSceneManager.Instance.matchTimerFinished)
            {
                //Game end
                GetComponent<MountAttack>().enabled = false;
            }
        }

        /// <summary>
        /// Dying takes priority over movement, so a local mount at Hp 0 goes to Die even while
        /// moving. For non-local mounts this method never sets Idle or Move. If mountMovement is
        /// null, that frame only fetches it and leaves the state unchanged.
        /// </summary>
        private void MountStateChecker()
        {
            if (mountStats.Hp <= 0)
            {
                SwitchState(MountState.Die);
            }
            else if (IsLocalPlayer)
            {
                if (mountMovement == null)
                    mountMovement = GetComponent<MountMovement>();
                else if (mountMovement.IsMoving)
                    SwitchState(MountState.Move);
                else
                    SwitchState(MountState.Idle);
            }
        }

        /// <summary>
        /// Acting only on a change keeps the death sequence from restarting on every frame that Hp
        /// stays at or below 0. States other than Idle, Move and Die are stored without any entry
        /// action.
        /// </summary>
        private void SwitchState(MountState newState)
        {
            if (mountState != newState)
            {
                mountState = newState;
                switch (newState)
                {
                    case MountState.Idle:
                        OnIdle();

                        break;

                    case MountState.Move:
                        OnMove();
                        break;

                    case MountState.Die:
                        DieSequence(1.3f);
                        break;
                }
            }
        }

        private void DieSequence(float delay = 0)
        {
            StartCoroutine(_DieSequence(delay));
        }

        /// <summary>
        /// OnDead runs at once and OnDeadFinish after delay seconds, then the object is destroyed;
        /// SwitchState passes 1.3, so the body stays 1.3 s.
        /// </summary>
        private IEnumerator _DieSequence(float delay = 0)
        {
            OnDead();
            yield return new WaitForSeconds(delay);
            OnDeadFinish();
            Destroy(gameObject);
        }

        /// <summary>
        /// Unlike death, this has no delay, no particles and no skill-manager shutdown: the mount
        /// idles, the local player gets the menu, and the object is destroyed.
        /// </summary>
        public void Retreat()
        {
            if (GetComponent<MountMovement>() != null)
            {
                GetComponent<MountMovement>().enabled = false;
            }

            if (GetComponent<MountAttack>() != null)
            {
                GetComponent<MountAttack>().enabled = false;
            }

            mountStats.mountAnimManager.PlayAnim(MountAnim.Idle);

            if (IsLocalPlayer)
            {
                OpenMountselectUI();
            }

            Destroy(gameObject);
        }

        /// <summary>
        /// Stuns through RetreatStun for retreatDelay seconds (2 by default). It then reports a
        /// dead mount on the local GAPlayer when one exists, and destroys the object even when none
        /// does.
        /// </summary>
        private IEnumerator _RetreatSequence(float retreatDelay = 2f)
        {
            Debug.LogWarning("[retreatDelay]" + retreatDelay);
            GetComponent<MountStunHelper>().RetreatStun(retreatDelay);
            yield return new WaitForSeconds(retreatDelay);

            GAPlayer gap = PhotonNetwork.Instance.LocalPlayer;

            if (gap != null)
            {
                gap.OnDeadMount();

                if (IsLocalPlayer)
                {
                    OpenMountselectUI();
                }
            }

            Destroy(gameObject);
        }

        /// <summary>
        /// Stored as given; GetMountLevel returns -1 until this is called.
        /// </summary>
        public void SetCurMountLevel(int level)
        {
            currnetMountLevel = level;
        }

        public int GetMountLevel()
        {
            return currnetMountLevel;
        }
    }
}
