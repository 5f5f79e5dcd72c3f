/*
 * Runs a timed area-of-effect zone spawned by a mount's skill. A Setup method records the owner
 * and arms the zone, and FixedUpdate waits out an optional delay, then fires Execute once or every
 * interval until zoneDuration has elapsed. Trigger callbacks keep the list of mounts inside. For
 * networked owners, each Execute has the owner's client compute damage and send one packet per
 * target, while every client plays hit effects and applies slows. For an owner with only a
 * MountManager, Execute applies Thunder damage directly and awards tutorial score. Nothing happens
 * until a Setup variant sets start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using GA.Network;

namespace GA
{
    public class ZoneObject : MonoBehaviour
    {
        [SerializeField]
        private ZoneType zoneType;
        [SerializeField]
        private GameObject owner;
        [SerializeField]
        private NetworkMountManager ownerNetworkMountManager;

        //JUST FOR THE SHOW DAMAGE NUMBER
        [SerializeField]
        private ArenaNotification arenaNotification;

        /// <summary>
        /// Identifier of the owning mount, taken from PeerID online or from battlerId in the
        /// Tutorial scene. OnTriggerEnter compares against it so the owner never becomes its own
        /// target.
        /// </summary>
        [SerializeField]
        private int ownerPeerID;
        [SerializeField]
        private int ownerLevel;

        /// <summary>
        /// Mounts currently inside the trigger, excluding the owner. Entries can become destroyed
        /// objects, which Execute prunes before use.
        /// </summary>
        [SerializeField]
        private List<GameObject> targets;
        /// <summary>
        /// Set only by Setup and cleared after a one-shot zone fires; while false, FixedUpdate does
        /// nothing.
        /// </summary>
        [SerializeField]
        private bool start;

        #region ZONE
        /// <summary>
        /// When true, the zone fires Execute once after the delay and then destroys itself; when
        /// false, it repeats every interval until zoneDuration.
        /// </summary>
        [SerializeField]
        private bool oneShotZone;
        [SerializeField]
        private bool oneShotParticle;
        /// <summary>
        /// Guards oneShotParticle so the particle spawns on the first Execute only.
        /// </summary>
        private bool oneShotParticleFinished;
        [SerializeField]
        private float delay;
        [SerializeField]
        private float zoneDuration;
        [SerializeField]
        private float interval;
        /// <summary>
        /// One timer reused first for the delay and then for each interval; it is reset to zero at
        /// every phase change.
        /// </summary>
        [SerializeField]
        private float counter;
        /// <summary>
        /// Sum of the counter values at each firing, compared with zoneDuration and copied into the
        /// Web particle's timer.
        /// </summary>
        [SerializeField]
        private float elapsed;

        #endregion

        #region PARTICLE
        [SerializeField]
        private GameObject particlePrefab;
        /// <summary>
        /// Most recent particle instance; each CreateParticle call overwrites it.
        /// </summary>
        private GameObject particleObject;
        [SerializeField]
        private float particleDuration;
        #endregion

        [SerializeField]
        private float diameter;
        [SerializeField]
        private float damage;
        /// <summary>
        /// Set in the owner's damage pass and reused as the number shown in the visual pass.
        /// </summary>
        [SerializeField]
        private float displayDamage;

        #region START
        private void FixedUpdate()
        {
            if (start)
            {
                // Destroy takes effect at the end of the frame, so the rest of this tick still
                // runs; _Execute also exits early when owner is gone.
                if (owner == null)
                {
                    Destroy(gameObject);
                }

                if (delay > 0)
                {
                    // Delay phase: counter climbs by fixedDeltaTime until it reaches delay, then
                    // both are zeroed so later ticks skip this block. Every delay tick returns
                    // early.
                    if (counter < delay)
                    {
                        counter += Time.fixedDeltaTime;
                    }
                    else
                    {
                        delay = 0;
                        counter = 0;
                    }

                    return;
                }


                if (oneShotZone)
                {
                    // Clearing start before Execute makes the one-shot fire exactly once.
                    start = false;
                    Execute();
                }
                else
                {
                    if (elapsed >= zoneDuration) Destroy(gameObject);
                    else
                    {
                        if (counter < interval)
                        {
                            counter += Time.fixedDeltaTime;
                        }
                        else
                        {
                            // elapsed grows by the counter value at firing, not by interval. With
                            // interval 0.5, a 0.02 step and zoneDuration 2, four firings of about
                            // 0.5 each bring elapsed to 2, and the next tick destroys the zone.
                            elapsed += counter;
                            counter = 0;
                            Execute();
                        }
                    }
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "MountRoot")
            {
                // Networked mounts are identified by PeerID and offline mounts by battlerId, the
                // same choice Setup made for ownerPeerID. The list does not reject duplicates.
                if (other.GetComponent<NetworkMountManager>() != null)
                {
                    if (ownerPeerID != other.GetComponent<NetworkMountManager>().PeerID)
                    {
                        targets.Add(other.gameObject);
                    }
                }
                else if (other.GetComponent<MountManager>() != null)
                {
                    if (ownerPeerID != other.GetComponent<MountManager>().battlerId)
                    {
                        targets.Add(other.gameObject);
                    }
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.tag == "MountRoot")
            {
                // Remove deletes only one matching entry and does nothing if the object was never
                // added.
                targets.Remove(other.gameObject);
            }
        }
        #endregion

        #region MAIN FUNCTION
        private void Execute()
        {
            // Destroyed targets compare equal to null in Unity, and removing them here keeps the
            // loops in _Execute from dereferencing them.
            RemoveNullObjs();
            StartCoroutine(_Execute());
        }

        /// <summary>
        /// Contains no yield return, so it runs to completion synchronously inside StartCoroutine;
        /// yield break only serves as an early exit when the owner is gone.
        /// </summary>
        private IEnumerator _Execute()
        {
            //Skill
            //,Sync inGame particle, local damaging actual send packet, actual take damange
            //Auto Attack
            //,Sync inGame particle

            if (owner == null)
            {
                yield break;
            }

            //Particle
            if (oneShotParticle)
            {
                if (!oneShotParticleFinished)
                {
                    oneShotParticleFinished = true;
                    CreateParticle();
                }
            }
            else
            {
                CreateParticle();
            }

            //Caching
            if (ownerNetworkMountManager == null)
            {
                // Cached on first use. It stays null for an owner without NetworkMountManager,
                // which routes execution to the offline branch below.
                ownerNetworkMountManager = owner.GetComponent<NetworkMountManager>();
            }

            //JUST FOR THE SHOW DAMAGE NUMBER
            if (arenaNotification == null)
            {
                // Found by a scene search once and kept for later executions.
                arenaNotification = FindObjectOfType(typeof(ArenaNotification)) as ArenaNotification;
            }


            if (ownerNetworkMountManager != null) //This is for player that is connected network service
            {
                // Only the owning client computes damage and sends packets, so each hit is
                // reported by one client rather than by all of them.
                if (ownerNetworkMountManager.IsLocalPlayer)
                {
                    // THIS is for the owner of bomb(you) only. damage calculation and etc
                    #region NETWORK_REQUEST_SKILL
                    switch (zoneType)
                    {
                        case ZoneType.Thunder:
                            foreach (GameObject target in targets)
                            {
                                Db.Skill skillData = owner.GetComponent<MountStats>().GetSkill(Db.SkillType.BoltForm);
                                // The skill's damage value divided by 100 scales the target's
                                // MaxHp, so Thunder damage is a share of the target's maximum
                                // health.
                                float damage = target.GetComponent<MountStats>().MaxHp * (skillData.damage / 100);
                                // displayDamage is overwritten per target, so after the loop it
                                // holds the last target's value, which the visual pass shows for
                                // every target.
                                displayDamage = damage;
                                // The target's hierarchy must contain an IMountNetworkHandler at
                                // or above it to supply the peer id.
                                int peerId = target.GetComponentInParent<Network.IMountNetworkHandler>().PeerID;
                                OnSendAutoAttack(peerId, damage);
                            }
                            break;
                        case ZoneType.Bomb:
                            foreach (GameObject target in targets)
                            {
                                int peerId = target.GetComponentInParent<Network.IMountNetworkHandler>().PeerID;
                                // BombDamage falls off with the target's distance from the owner;
                                // a target beyond the diameter still gets a packet with 0 damage.
                                float damage = BombDamage(target);
                                displayDamage = damage;
                                OnSendAutoAttack(peerId, damage);
                            }
                            break;
                        case ZoneType.Impact:
                            foreach (GameObject target in targets)
                            {
                                Db.Skill skillData = owner.GetComponent<MountStats>().GetSkill(Db.SkillType.Charge);
                                int peerId = target.GetComponentInParent<Network.IMountNetworkHandler>().PeerID;
                                // Impact and Sting send the skill's flat damage regardless of the
                                // target's health or distance.
                                displayDamage = skillData.damage;
                                OnSendAutoAttack(peerId, skillData.damage);
                            }
                            break;
                        case ZoneType.Sting:
                            foreach (GameObject target in targets)
                            {
                                Db.Skill skillData = owner.GetComponent<MountStats>().GetSkill(Db.SkillType.Sting);
                                int peerId = target.GetComponentInParent<Network.IMountNetworkHandler>().PeerID;
                                displayDamage = skillData.damage;
                                OnSendAutoAttack(peerId, skillData.damage);
                            }
                            break;
                    }
                    #endregion
                }

                #region IN_GAME_VISUAL_EFFECT
                //THIS is applicable to all players. Play particle not show damage
                switch (zoneType)
                {
                    // Unlike the damage pass, this runs on every client. The damage number is
                    // shown only on the owner's client, the only one where displayDamage was set.
                    case ZoneType.Bomb:
                        foreach (GameObject target in targets)
                        {
                            ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Explosion, target.transform.localPosition);
                            FlashEffectHandler flashEffect = target.GetComponent<FlashEffectHandler>();
                            if (flashEffect != null)
                            {
                                flashEffect.Activate("HitHeavy");
                            }

                            if (ownerNetworkMountManager.IsLocalPlayer)
                            {
                                arenaNotification.ShowDamageNumber((int)displayDamage, target.GetComponent<MountStats>().networkMountManager.GetMountLevel(), target.transform.position, DamageNumberNotification.DigitColors.HeavyAttack);
                            }
                        }
                        break;
                    case ZoneType.Thunder:
                        foreach (GameObject target in targets)
                        {
                            ParticleGenerator.Instance.Play(Db.ParticleType.Hit_BoltForm, target.transform.localPosition);
                            FlashEffectHandler flashEffect = target.GetComponent<FlashEffectHandler>();
                            if (flashEffect != null)
                            {
                                flashEffect.Activate("HitHeavy");
                            }

                            if (ownerNetworkMountManager.IsLocalPlayer)
                            {
                                arenaNotification.ShowDamageNumber((int)displayDamage, target.GetComponent<MountStats>().networkMountManager.GetMountLevel(), target.transform.position, DamageNumberNotification.DigitColors.HeavyAttack);
                            }
                        }
                        break;
                    case ZoneType.Impact:
                        // The Impact slow reads the Cripple skill entry, while its damage came
                        // from Charge. The buff value is negative: moveSpeed 10 with speed_plus 30
                        // gives -(10) * 30 * 0.01 = -3 for effect_duration.
                        Db.Skill skillData = owner.GetComponent<MountStats>().GetSkill(Db.SkillType.Cripple);
                        foreach (GameObject target in targets)
                        {
                            float moveSpeed = target.GetComponent<MountSettings>().MovementSettings.moveSpeed;

                            target.GetComponent<MountBuffManager>().AddBuff_RefreshAble(MountBuff.Type.Cripple, -(moveSpeed) * skillData.speed_plus / 1f * 0.01f, skillData.effect_duration);
                            FlashEffectHandler flashEffect = target.GetComponent<FlashEffectHandler>();
                            if (flashEffect != null)
                            {
                                flashEffect.Activate("HitHeavy");
                            }

                            if (ownerNetworkMountManager.IsLocalPlayer)
                            {
                                arenaNotification.ShowDamageNumber((int)displayDamage, target.GetComponent<MountStats>().networkMountManager.GetMountLevel(), target.transform.position, DamageNumberNotification.DigitColors.HeavyAttack);
                            }
                        }
                        break;
                    case ZoneType.Sting:

                        foreach (GameObject target in targets)
                        {
                            ParticleGenerator.Instance.Play(Db.ParticleType.Hit_Sting, target.transform.localPosition);
                            FlashEffectHandler flashEffect = target.GetComponent<FlashEffectHandler>();
                            if (flashEffect != null)
                            {
                                flashEffect.Activate("HitHeavy");
                            }

                            if (ownerNetworkMountManager.IsLocalPlayer)
                            {
                                arenaNotification.ShowDamageNumber((int)displayDamage, target.GetComponent<MountStats>().networkMountManager.GetMountLevel(), target.transform.position, DamageNumberNotification.DigitColors.HeavyAttack);
                            }

                        }
                        break;
                    case ZoneType.Web:
                        // Reuses the skillData variable declared in the Impact case, which C#
                        // allows because switch sections share one scope. Web has no damage pass
                        // and only slows.
                        skillData = owner.GetComponent<MountStats>().GetSkill(Db.SkillType.WebBallDropping);

                        foreach (GameObject target in targets)
                        {
                            // Spider mounts are immune to the web slow.
                            if (target.GetComponent<MountStats>().MountType == Db.MountType.Spider)
                            {
                                continue;
                            }

                            float moveSpeed = target.GetComponent<MountSettings>().MovementSettings.moveSpeed;
                            target.GetComponent<MountBuffManager>().AddBuff_RefreshAble(MountBuff.Type.Web_Speed, -(moveSpeed) * skillData.speed_plus / 1f * 0.01f, skillData.effect_duration);
                        }

                        // Parenting ties the web particle's lifetime to the zone. Its x and z
                        // scale are reset to 1 so it spans the zone's diameter scaling, and its
                        // TimedDestroy delay and elapsed time are matched to the zone's.
                        if (particleObject != null)
                        {
                            particleObject.transform.SetParent(transform);
                            particleObject.transform.localScale = new Vector3(1, particleObject.transform.localScale.y, 1);
                            particleObject.GetComponent<TimedDestroy>().delay = particleDuration;
                            if (particleObject.GetComponent<TimedDestroy>().elapsedTime != elapsed) particleObject.GetComponent<TimedDestroy>().elapsedTime = elapsed;
                        }

                        break;
                }
                #endregion
            }
            else //Desire for ins
            {
                #region INS
                // Runs when the owner has no NetworkMountManager. Only Thunder zones from an owner
                // with a MountManager act here, and they apply damage locally instead of sending
                // it.
                if (owner.GetComponent<MountManager>() != null)
                {
                    if (zoneType == ZoneType.Thunder)
                    {
                        for (int t = 0; t < targets.Count; t++)
                        {
                            Db.Skill skillData = owner.GetComponent<MountStats>().GetSkill(Db.SkillType.BoltForm);
                            float damage = targets[t].GetComponent<MountStats>().MaxHp * (skillData.damage / 100);
                            int peerId = targets[t].GetComponent<MountManager>().battlerId;
                            MountStats targetMountStats = targets[t].GetComponent<MountStats>();
                            targetMountStats.TakeDamage(damage);

                            // Score is awarded only on the killing hit: HP at or below zero while
                            // the state is not yet Die. Damage 100 adds 50 plus 100/20 = 5.
                            if (targetMountStats.Hp <= 0)
                            {
                                if (targetMountStats.mountManager.mountState != Db.MountState.Die)
                                {
                                    MountManager ownerMountManager = owner.GetComponent<MountManager>();
                                    TutorialManager.Instance.AddTutorialScore(ownerMountManager.battlerId, 50);
                                    TutorialManager.Instance.AddTutorialScore(ownerMountManager.battlerId, damage/20);
                                    ownerMountManager.IncreaseKillStreak();
                                    TutorialManager.Instance.PlayCrowdCheer_Kill();
                                }
                            }
                        }
                    }
                    
                }
                #endregion
            }

            // One-shot zones remove themselves after their single execution; repeating zones are
            // destroyed by FixedUpdate.
            if (oneShotZone)
            {
                Destroy(gameObject);
            }
        }
        #endregion

        #region PUBLIC FUNCTION
        public void BombSetup(GameObject owner, float diameter, float damage)
        {
            // Stores the blast values BombDamage reads. The zone's x scale becomes the diameter,
            // with a fixed y of 40 and z of 1.
            this.diameter = diameter;
            this.damage = damage;
            transform.localScale = new Vector3(this.diameter, 40, 1);
            Setup(owner);
        }
        public void ThunderSetup(GameObject owner, Vector3 size)
        {
            transform.localScale = size;
            Setup(owner);
        }
        public void StingSetup(GameObject owner, Vector3 size)
        {
            transform.localScale = size;
            Setup(owner);
        }
        public void WebSetup(GameObject owner, float diameter, float duration)
        {
            // Web zones last duration seconds and give their particle the same lifetime, and their
            // scale spans the diameter on both x and z.
            zoneDuration = duration;
            particleDuration = duration;
            this.diameter = diameter;
            transform.localScale = new Vector3(this.diameter, 40, this.diameter);
            Setup(owner);
        }
        public void Setup(GameObject owner)
        {
            // Each variant calls this last, because setting start lets FixedUpdate begin.
            this.owner = owner;
            //Only be available if he is connected. Offline there is no need
            if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                // Outside the Tutorial scene the owner must carry a NetworkMountManager, and
                // inside it a MountManager. The same component choice decides how OnTriggerEnter
                // identifies the owner.
                ownerPeerID = owner.GetComponent<NetworkMountManager>().PeerID;
            }
            else
            {
                ownerPeerID = owner.GetComponent<MountManager>().battlerId;
            }


            // Web zones keep the position their spawner gave them; every other type snaps to the
            // owner, and all types take the owner's rotation.
            if (zoneType != ZoneType.Web) transform.localPosition = owner.transform.localPosition;
            transform.localRotation = owner.transform.localRotation;
            start = true;
        }
        #endregion



        #region PRIVATE FUNCTION

        private void RemoveNullObjs()
        {
            // Walking backwards lets RemoveAt run without skipping the entry that shifts into the
            // removed slot.
            for (int i = targets.Count - 1; i >= 0; i--)
            {
                if (targets[i] == null) targets.RemoveAt(i);
            }
        }
        private void CreateParticle()
        {
            // Zones without a particle prefab spawn nothing and leave particleObject unchanged.
            if (particlePrefab == null)
            {
                return;
            }

            particleObject = Instantiate(particlePrefab, transform.position, transform.localRotation) as GameObject;
        }
        private float BombDamage(GameObject target)
        {
            /*
                The center of the blast indicates the maximum damage, and the edge of the blast indicates
                the minimum damage. Specifically, regardless of the bomb explosion blast, every 10% increase of distance
                will result into 10% decrease of given damage. You dont have 0 damage till blast edge tho. think this as
                how red landmine if you go thru near area, farther area yellow, where is the edge is emptyid.
           */
            float maximumDamage = this.damage;
            // minimumDamage is used as a distance: the full-damage radius, 30% of the diameter.
            // With damage 100 and diameter 10, a target 2 away takes 100, one 5 away takes 100 *
            // (0.3 + 0.5) = 80, one 10 away takes 30, and anything beyond 10 takes 0. At 3 away
            // the formula also gives 100, so the falloff is continuous.
            float minimumDamage = this.diameter * 0.3f;
            float blastRange = this.diameter;
            // Distance is measured from the owner's current position rather than the zone's, and
            // the diameter serves as the blast radius.
            float distance = Vector3.Distance(owner.transform.position, target.transform.position);

            if (distance <= minimumDamage)
            {
                return maximumDamage;
            }
            else
            {
                if (distance > blastRange)
                {
                    return 0f;
                }
                else
                {
                    float damage = maximumDamage * (0.3f + (1f - (distance / blastRange)));
                    return damage;
                }
            }

        }



        public void OnSendAutoAttack(int attackedId, float damage, int hitParticleId = 0)
        {
            // Fields are written in a fixed order that the receiver must read back the same way:
            // client time, the SkillZone sub-code, a constant 1, target id, damage, hit particle
            // id and a constant 0. hitParticleId is cast to byte, so only values 0 to 255 arrive
            // unchanged.
            GAPacket gaPacket = new GAPacket(CustomEventCode.BattleMasterEventCode);
            gaPacket.SetLong(MatchEnvironmentVar.ClientTime);
            gaPacket.SetByte((byte)BattleMasterEventCode.SkillZone);
            gaPacket.SetByte((byte)1);
            gaPacket.SetInt(attackedId);
            gaPacket.SetFloat(damage);
            gaPacket.SetByte((byte)hitParticleId);
            gaPacket.SetByte((byte)0);
            PhotonNetwork.Instance.Send(gaPacket);
        }

        #endregion
    }


}
