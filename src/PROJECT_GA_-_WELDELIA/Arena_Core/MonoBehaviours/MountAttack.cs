/*
 * Runs a mount's automatic attack. A child TriggerRelay reports colliders that stay in its trigger
 * to AddNewTargets, which keeps only Mount- or Destructible-layer objects that pass Targetable.
 * Each fixed step, CallAutoAttack prunes that list and advances a cooldown counter. When the
 * counter expires it picks the nearest target and passes it to AttackLogic. AttackLogic raises
 * OnAttack, plays effects, and then sends a network packet, damages a destructible, or applies
 * damage and tutorial scoring to a local AI mount. OnEnable must run first, because it creates
 * currentTargets and subscribes to the relay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using GA.Db;
using GA.Core;
using GA.Network;

namespace GA
{
    /// <summary>
    /// InitComponents reads GetComponent&lt;MountStats&gt;() and uses the result at once, so this
    /// attribute keeps that lookup from returning null.
    /// </summary>
    [RequireComponent(typeof(MountStats))]
    public class MountAttack : MonoBehaviour
    {

        #region Data

        /// <summary>
        /// Set to true only when AttackLogic lands a hit. While it is true, every fixed step counts
        /// fireCounter upward and calls StopAttack.
        /// </summary>
        [SerializeField]
        protected bool isCooling;
        /// <summary>
        /// Seconds accumulated toward the 1/attackRate interval. It is reset to 0 just before each
        /// AutoAttack.
        /// </summary>
        [SerializeField]
        protected float fireCounter;
        [SerializeField]
        protected float localAttackRate;

        [SerializeField]
        protected Transform firePoint;
        [SerializeField]
        protected Transform currentTarget;
        /// <summary>
        /// Candidate targets gathered by AddNewTargets. OnEnable replaces the list with a new one,
        /// so disabling and re-enabling the mount forgets every target.
        /// </summary>
        [SerializeField]
        protected List<Transform> currentTargets;

        protected AttackSettings attackSettings;
        protected MountStats mountStats;
        protected MountBuffManager mountBuffManager;
        protected MountSkillManager mountSkillManager;

        protected TriggerRelay triggerRelay;

        /// <summary>
        /// Shared scratch result for both raycasts in Targetable.
        /// </summary>
        protected RaycastHit rayHit;

        public delegate void EventHandler();

        /// <summary>
        /// Raised once per landed hit, after the target's Die-state check. RegisterOnAttackEvent
        /// keeps each handler subscribed at most once.
        /// </summary>
        public event EventHandler OnAttack;

        protected ArenaNotification arenaNotification;

        [SerializeField]
        protected MountManager mountManager;
        [SerializeField]
        protected NetworkMountManager networkMountManager;

        public Animator Tutorial_Animator;

        // CROSS-BRIDGE VALUES
        public Transform CurrentTarget
        {
            get { return currentTarget; }
        }

        public Transform FirePoint
        {
            get { return firePoint; }
        }

        #endregion

        #region Event Registry Procedures


        /// <summary>
        /// Removing before adding makes registration idempotent. Delegates built from the same
        /// method on the same instance compare equal, so calling this again after a re-enable does
        /// not subscribe the handler twice.
        /// </summary>
        public virtual void RegisterOnAttackEvent(EventHandler temp)
        {
            OnAttack -= temp;
            OnAttack += temp;
        }

        /// <summary>
        /// A newly built EventHandler still removes the earlier subscription, because delegate
        /// equality compares the target and the method, not the wrapper object.
        /// </summary>
        public virtual void UnRegisterOnAttackEvent(EventHandler temp)
        {
            OnAttack -= temp;
        }

        #endregion

        #region Throwback Events

        /// <summary>
        /// The relay calls this on every physics step that a collider stays inside its trigger.
        /// AddNewTargets does the filtering and deduplication.
        /// </summary>
        public void OnTriggerStayEvent(Collider other)
        {
            AddNewTargets(other);
        }

        #endregion

        #region MonoBehaviour Event Functions

        /// <summary>
        /// Runs before Start, so calling InitComponents here already gives Targetable its
        /// attackSettings and firePoint for the first trigger callbacks. triggerRelay is used
        /// without a null check, so the mount needs a TriggerRelay somewhere below it.
        /// </summary>
        private void OnEnable()
        {
            InitComponents();

            currentTargets = new List<Transform>();

            // Register mount manager's attack event
            mountManager = GetComponent<MountManager>();
            if (mountManager != null)
                RegisterOnAttackEvent(new EventHandler(mountManager.OnAttack));

            // Register network mount manager's attack event
            networkMountManager = GetComponent<NetworkMountManager>();
            if (networkMountManager != null)
                RegisterOnAttackEvent(new EventHandler(networkMountManager.OnAttack));

            // Register the function to handle the relay's calls
            triggerRelay = transform.GetComponentInChildren<TriggerRelay>();
            triggerRelay.RegisterOnTriggerStayEvent(OnTriggerStayEvent);

            // Get mount's skill manager in case we need to read skills
            mountSkillManager = GetComponent<MountSkillManager>();
        }

        /// <summary>
        /// Undoes OnEnable's subscriptions. A disabled mount then stops collecting targets and no
        /// longer calls the managers' OnAttack handlers.
        /// </summary>
        private void OnDisable()
        {
            triggerRelay.UnregisterTriggerStayEvent(OnTriggerStayEvent);

            if (mountManager != null)
                UnRegisterOnAttackEvent(new EventHandler(mountManager.OnAttack));

            if (networkMountManager != null)
                UnRegisterOnAttackEvent(new EventHandler(networkMountManager.OnAttack));
        }

        private void Start()
        {
            InitComponents();
            StartCoroutine(PostStart());
        }

        protected virtual IEnumerator PostStart()
        {
            yield break;
        }

        #endregion

        #region Procedures

        /// <summary>
        /// Called from both OnEnable and Start. FindChild only finds a direct child named
        /// "FirePoint". With the fallback, every later distance, angle and ray is measured from the
        /// mount's own pivot.
        /// </summary>
        private void InitComponents()
        {
            // Attack
            mountStats = GetComponent<MountStats>();

            if (mountStats.Attack != null)
            {
                attackSettings = mountStats.Attack;
                localAttackRate = mountStats.Attack.attackRate;
            }

            mountBuffManager = GetComponent<MountBuffManager>();

            // Spawn point of power-up
            firePoint = transform.FindChild("FirePoint");
            if (firePoint == null)
                firePoint = transform; // If FirePoint is not found, fallback to Mount's transform

            // Found once by searching the scene. AttackLogic uses it to show damage numbers.
            arenaNotification = FindObjectOfType(typeof(ArenaNotification)) as ArenaNotification;
        }

        #endregion

        protected virtual void FixedUpdate()
        {
            // The rate is read from mountStats on every step, so a changed attackRate takes effect
            // on the next step.
            CallAutoAttack(mountStats.Attack.attackRate);
        }

        /// <summary>
        /// Example with attackRate 2, giving a 0.5 s interval. After a hit, the cooling branch
        /// counts fireCounter from 0 up to 0.5 and then clears the flag. The next step sees 0.5 or
        /// more and attacks at once. While the target list is empty, the counter is parked just
        /// below the threshold (0.35 for a Bear). A target that then arrives is hit after 0.15 s of
        /// accumulation instead of a full interval.
        /// </summary>
        protected virtual void CallAutoAttack(float attackRate)
        {
            // Clean the list of target before doing anything
            CleanCurrentTargets();

            // Reaching the threshold here only clears the flag. The attack itself waits for the
            // following step.
            if (isCooling)
            {
                StopAttack();
                if (fireCounter < 1 / attackRate)
                    fireCounter += Time.fixedDeltaTime;
                else
                    isCooling = false;
            }
            else
            {
                if (fireCounter < 1 / attackRate)
                {
                    // This is just our way of boosting the attack percentage
                    // Because we don't have mount leveling as of the moment
                    if (currentTargets.Count == 0)
                    {
                        // The parked value is rewritten on every idle step, so any partial
                        // progress is discarded once all targets are gone.
                        if (mountStats.MountType == MountType.Bear)
                            fireCounter = 1 / attackRate - 0.15f;
                        else if (mountStats.MountType == MountType.Unicorn)
                            fireCounter = 1 / attackRate - 0.01f;
                        else if (mountStats.MountType == MountType.Spider)
                            fireCounter = 1 / attackRate - 0.01f;
                        else
                            fireCounter = 1 / attackRate - 0.12f;
                    }
                    else
                        fireCounter += Time.fixedDeltaTime;
                }
                else
                {
                    // The counter resets even when AutoAttack hits nothing. Without a hit
                    // isCooling stays false, so the next steps count up from 0 again, or park the
                    // counter if the list is empty.
                    fireCounter = 0;
                    AutoAttack();
                }
            }
        }

        /// <summary>
        /// Re-checks the chosen target, because SetCurrentTarget keeps the previous currentTarget
        /// when the list is empty. A target that is inactive or out of the cone is dropped, and
        /// StopAttack is called.
        /// </summary>
        protected virtual void AutoAttack()
        {
            Debug.LogWarning("--->MountAttack");

            SetCurrentTarget();

            if (currentTarget != null)
            {
                if (!currentTarget.gameObject.activeInHierarchy)
                {
                    currentTarget = null;
                    StopAttack();
                }
                else if (!Targetable(currentTarget))
                {
                    currentTarget = null;
                    StopAttack();
                }
                else
                    AttackLogic(currentTarget, attackSettings.attackDamage, OnAttack);
            }
            else
                StopAttack();
        }

        /// <summary>
        /// The order of steps matters. IDamageable.Damage runs before the Die-state check, while
        /// OnAttack, particles, the flash and the cooldown run only for targets that are not dying.
        /// One of three branches follows: a networked mount, a destructible, or an AI mount.
        /// hitParticleID is used only in the network packet.
        /// </summary>
        protected void AttackLogic(Transform target, float damage, EventHandler onAttackEvent, byte hitParticleID = 0)
        {
            // For the sound
            MasterAudio.PlaySound3DAtTransform("SFX_Damage_Generic", currentTarget);

            if (target == null)
                return;

            // Targets on the Invisible layer return before any damage, event or cooldown, so the
            // attacker does not enter cooldown for them.
            if (target.gameObject.layer == LayerValues.Invisible)
                return;

            // Check if this is a player
            var damageable = target.GetComponent<IDamageable>();
            if (damageable != null)
                damageable.Damage();
                

            if (target.GetComponent<MountManager>() != null)
            {
                // Cancel this if mount is already dialing up
                if (target.GetComponent<MountManager>().mountState == MountState.Die)
                    return;
            }

            onAttackEvent();

            PlayHitParticle(target);

            var flashEffect = target.GetComponent<FlashEffectHandler>();
            if (flashEffect != null)
                flashEffect.Activate("HitStandard");

            // Cooldown starts only here. Returns above leave the counter running so that another
            // target can be tried.
            isCooling = true;

            // actualDamage changes only in the AI branch, where it can double. The network packet
            // always carries the unmodified damage.
            float actualDamage = damage;
            
            // This branch applies no damage locally. It sends IMountAutoAttack only when this
            // mount is the local player, and the local player also sees the damage number.
            if (target.GetComponent<NetworkMountManager>() != null && target.GetComponent<NetworkMountManager>().enabled)
            {
                IMountNetworkHandler mnd = target.GetComponentInParent<IMountNetworkHandler>();
                if (mnd != null)
                {
                    int[] mountPeerIDs = { mnd.PeerID };

                    // -- Send network event here!
                    if (gameObject.GetComponent<NetworkMountManager>().IsLocalPlayer)
                        OnSendAutoAttack(mountPeerIDs, damage, hitParticleID);
                }

                if (mountStats.networkMountManager.IsLocalPlayer)
                {
                    int mountLevel = 0;
                    DamageNumberNotification.DigitColors digitColor = DamageNumberNotification.DigitColors.Attack;

                    NetworkMountManager nmm = target.GetComponent<NetworkMountManager>();
                    if (nmm != null)
                    {
                        // The heavy-attack colour applies only to the wolf subclass when
                        // IsFromBack reports that it is behind the target.
                        if (this is MountWolfAttack && IsFromBack(target))
                        {
                            digitColor = DamageNumberNotification.DigitColors.HeavyAttack;
                        }

                        mountLevel = nmm.GetMountLevel();
                    }
                    arenaNotification.ShowDamageNumber((int)(damage), mountLevel, target.position, digitColor);
                }
            }
            else if (target.GetComponent<DestructibleObject>() != null)
            {
                // A local networked attacker reports destructible damage by packet. Any other
                // attacker applies the damage directly only if it has a MountManager.
                NetworkMountManager nmm = gameObject.GetComponent<NetworkMountManager>();
                if (nmm != null && nmm.IsLocalPlayer)
                {
                    OnSendAutoAttack_Destructible(actualDamage);
                }
                else
                {
                    MountManager mm = gameObject.GetComponent<MountManager>();
                    if (mm != null)
                    {
                        target.GetComponent<DestructibleObject>().TakeDamage(actualDamage);
                    }
                }
            }
            else // This is an AI
            {
                // These locals shadow the fields and describe the target. The attacker's own data
                // is reached through this.mountStats and this.mountManager below.
                var mountStats = target.GetComponent<MountStats>();
                var mountManager = target.GetComponent<MountManager>();

                if (mountStats != null)
                {
                    if (mountStats.Hp > 0 && mountManager.gameObject.activeInHierarchy)
                    {
                        // Do not deal damage if this is immortal
                        if (mountStats.Hp <= 1 && mountManager.isImmortal)
                            return;

                        // Do not deal damage if target is in the process of dying
                        if (mountManager.mountState == MountState.Die)
                            return;

                        // The attacker's buff doubles the hit. For example, 12 becomes 24, and 24
                        // is both applied and shown.
                        if (this.mountManager.hasDoubleDamageBuff)
                        { 
                            actualDamage *= 2;
                        }

                        // The second argument tells TakeDamage whether the attacker stands behind
                        // the target.
                        mountStats.TakeDamage(actualDamage, IsFromBack(target));

                        // The number is shown in the Damage colour when the victim is the player,
                        // and in the Attack colour when the attacker is the local mount. The level
                        // argument is fixed at 2 in both cases.
                        if (mountManager.isPlayer)
                        {
                            arenaNotification.ShowDamageNumber((int)(actualDamage), 2, target.position, DamageNumberNotification.DigitColors.Damage);
                        }
                        else if (this.mountStats.localMount)
                        {
                            arenaNotification.ShowDamageNumber((int)(actualDamage), 2, target.position, DamageNumberNotification.DigitColors.Attack);
                        }

                        // A tutorial hook keyed on the exact object name. Only that bot gets the
                        // delayed walk animation after hitting.
                        if (this.gameObject.name == "Tut_Bot_1_Bear")
                            StartCoroutine(Tutorial_ForceBearWalk());

                        // Check if damage produces a killing hit
                        if (mountStats.Hp <= 0 &&
                            !this.mountManager.isImmortal && this.mountManager.canScorePoints)
                        {
                            // Hide cur kill streak if AI is a player mount
                            if (mountManager.isPlayer)
                            {
                                // The victim's streak is reset and its kill shoutout is shown
                                // before the attacker is credited.
                                mountManager.ResetKillStreak();
                                mountManager.ShowKillShoutout(false, UIFanPoints.Instance.GetTutorialBotName(this.mountManager.battlerId), false);
                            }
                            
                            // The attacker's streak increase is flagged when the victim is the
                            // current top scorer according to TutorialManager.
                            if (mountManager.battlerId == TutorialManager.Instance.GetHighestScorerByPeerId())
                                this.mountManager.IncreaseKillStreak(true);
                            else
                                this.mountManager.IncreaseKillStreak(false);
                            // Score is 50 + (killStreak − 1) × 10, read after the increment. A
                            // third consecutive kill (streak 3) scores 70.
                            TutorialManager.Instance.AddTutorialScore(this.mountManager.battlerId, 50 +
                                ((this.mountManager.killStreak - 1) * 10));
                        }
                    }
                }
                else if (target.GetComponent<DestructibleObject>() != null)
                {
                    target.GetComponent<DestructibleObject>().TakeDamage(actualDamage);
                }
            }

        }

        /// <summary>
        /// Waits 0.6 s, then crossfades this bot to Move unless it died in the meantime.
        /// Tutorial_Animator must be assigned in the inspector.
        /// </summary>
        private IEnumerator Tutorial_ForceBearWalk()
        {
            yield return new WaitForSeconds(0.6f);

            if (mountStats.Hp > 0)
                Tutorial_Animator.CrossFade("Move", 0.01f);
        }

        /// <summary>
        /// Empty hook for subclasses. It is called every cooling step and whenever no target can be
        /// hit.
        /// </summary>
        protected virtual void StopAttack() { }

        /// <summary>
        /// Picks the target nearest to firePoint. Because the comparison is a strict "&lt;", the
        /// earlier entry wins a tie. An empty list leaves currentTarget unchanged.
        /// </summary>
        protected virtual void SetCurrentTarget()
        {
            if(currentTargets.Count > 0)
            {
                if (currentTargets.Count == 1)
                    currentTarget = currentTargets[0];
                else
                {
                    currentTarget = currentTargets[0];
                    for (int i = 1; i < currentTargets.Count; ++i)
                    {
                        if (TargetDistance(currentTargets[i]) <
                            TargetDistance(currentTarget))
                        {
                            currentTarget = currentTargets[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnTriggerStay fires every step, so the Contains check stops duplicates. A collider that
        /// fails Targetable now is tested again on the next step.
        /// </summary>
        protected virtual void AddNewTargets(Collider other)
        {
            // Do not add self
            if (other.gameObject == gameObject)
                return;

            // Check if it is already registered in the current targets list
            if (currentTargets.Count > 0 && currentTargets.Contains(other.transform))
                return;

            // Make sure object has layer of Mount (to accommodate only the attacker's enemy)
            // Also make sure object is a target
            if (other.gameObject.layer == LayerValues.Mount ||
                other.gameObject.layer == LayerValues.Destructible)
            {
                if (Targetable(other.transform))
                {
                    currentTargets.Add(other.transform);
                }
            }
        }

        /// <summary>
        /// Only Bear, Boar and Wolf attackers spawn a hit particle. Every other mount type plays
        /// none.
        /// </summary>
        private void PlayHitParticle(Transform target)
        {
            switch (mountStats.MountType)
            {
                case MountType.Bear:
                    ParticleGenerator.Instance.Play(ParticleType.Hit_Bear, target.transform.position);
                    break;
                case MountType.Boar:
                    ParticleGenerator.Instance.Play(ParticleType.Hit_Boar, target.transform.position);
                    break;
                case MountType.Wolf:
                    ParticleGenerator.Instance.Play(ParticleType.Hit_Wolf, target.transform.position);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs at the start of every CallAutoAttack. It drops entries that were destroyed,
        /// deactivated, or moved out of the attack cone or range.
        /// </summary>
        protected void CleanCurrentTargets()
        {
            if (currentTargets.Count > 0)
            {
                for (int i = 0; i < currentTargets.Count; ++i)
                {
                    if (currentTargets[i] == null)
                    {
                        currentTargets.RemoveAt(i);
                    }
                    else if (!currentTargets[i].gameObject.activeInHierarchy)
                    {
                        currentTargets.RemoveAt(i);
                    }
                    else if (!Targetable(currentTargets[i]))
                    {
                        currentTargets.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// A null target counts as distance 0.
        /// </summary>
        protected float TargetDistance(Transform target)
        {
            if (target != null)
                return Vector3.Distance(firePoint.position, target.position);

            return 0;
        }

        /// <summary>
        /// Compares the attacker's aim with the target's facing. An angle under 90° means both face
        /// roughly the same way, so the attacker is behind. Both facing north gives 0°, which is
        /// true. Facing each other gives 180°, which is false.
        /// </summary>
        protected bool IsFromBack(Transform target)
        {
            bool fromBackFlag = false;
            float viewingAngle = Vector3.Angle(firePoint.forward, target.transform.forward);
            if (viewingAngle < 90.0f)
            {
                fromBackFlag = true;
            }
            return fromBackFlag;
        }

        /// <summary>
        /// A target must be within attackRange + 1 of firePoint. It also needs to lie inside the
        /// cone, or be the first Target-mask object struck by an edge ray. With attackAngle 90 the
        /// half-angle is 45, so rays are cast at +45° and −45° of yaw. The −45° ray is cast only if
        /// the +45° ray hit nothing at all. Both rays reach only attackRange, without the +1. The
        /// cone test ignores obstacles.
        /// </summary>
        protected virtual bool Targetable(Transform target)
        {
            bool result = false;
            float halfAngle = 0.5f * attackSettings.attackAngle;

            var distance = Vector3.Distance(firePoint.position, target.position);

            if (distance <= attackSettings.attackRange + 1.0f)
            {
                // Might be targetable, cast 3 rays
                Vector3 targetPos = target.position - firePoint.position;
                float forwardAngle = Vector3.Angle(firePoint.forward, targetPos);
                if (forwardAngle <= halfAngle) result = true;

                Vector3 halfPoint = Quaternion.Euler(0, halfAngle, 0) * firePoint.forward;
                if (Physics.Raycast(firePoint.position, halfPoint, out rayHit, attackSettings.attackRange, LayerValues.Masks.Target))
                {
                    if (rayHit.collider.gameObject == target.gameObject)
                    {
                        result = true;
                    }
                }
                else // No hit
                {
                    halfPoint = Quaternion.Euler(0, -halfAngle, 0) * firePoint.forward;
                    if (Physics.Raycast(firePoint.position, halfPoint, out rayHit, attackSettings.attackRange, LayerValues.Masks.Target))
                    {
                        if (rayHit.collider.gameObject == target.gameObject)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Packet layout: client time as a long, a zero byte, and a byte count of ids. Then, for
        /// each id, the int id, the float damage, the particle byte and a trailing zero byte.
        /// hitParticleId is written as a byte, so values above 255 do not fit.
        /// </summary>
        public void OnSendAutoAttack(int[] attackedIds, float damage, int hitParticleId = 0)
        {
            GAPacket packet = new GAPacket(CustomEventCode.IMountAutoAttack);
            packet.SetLong(MatchEnvironmentVar.ClientTime);
            packet.SetByte(0);
            packet.SetByte(attackedIds.Length);
            for (int i = 0; i < attackedIds.Length; ++i)
            {
                packet.SetInt(attackedIds[i]);
                packet.SetFloat(damage);
                packet.SetByte(hitParticleId);
                packet.SetByte(0);
            }
            PhotonNetwork.Instance.Send(packet);
        }


        /// <summary>
        /// Writes a fixed leading int and then the damage. The packet carries no field that names
        /// the destructible.
        /// </summary>
        public void OnSendAutoAttack_Destructible(float damage)
        {
            GAPacket packet = new GAPacket(CustomEventCode.DestructibleDamage);
            packet.SetInt(1);
            packet.SetFloat(damage);
            PhotonNetwork.Instance.Send(packet);
        }
    }
}
