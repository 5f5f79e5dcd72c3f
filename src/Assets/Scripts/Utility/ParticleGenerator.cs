/*
 * Pools particle-effect instances loaded from Resources, one ParticlePool per ParticleType, and
 * plays them on request through the static Instance. Each Play variant finds its pool by name,
 * gets an idle or new instance from PlayParticle and positions it. Some variants also attach
 * PoolParticleFollowHelper and PoolParticleDisplayHelper to tie the effect to a Transform.
 * Instances are never destroyed here; an instance is free again once IsAlive reports it finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GA.Db;

namespace GA
{
    public class ParticleGenerator : MonoBehaviour {
        /// <summary>
        /// Set in Awake, so the last ParticleGenerator to wake is the one callers reach.
        /// </summary>
        public static ParticleGenerator Instance;

        public List<ParticleType> particleTypeList;
        public string rootPath = "ParticlePrefab";
        public List<ParticlePool> Pools;

        private void Awake() {
            Instance = this;
        }

        private void Start() {
            InitPool();
        }

        /// <summary>
        /// Replaces whatever list the inspector held with this fixed type list, then builds one
        /// pool per entry.
        /// </summary>
        private void InitPool() {
            particleTypeList = new List<ParticleType>() {
            ParticleType.Hit_Generic,
            ParticleType.Hit_Phoenix,
            ParticleType.Hit_Wolf,
            ParticleType.Hit_Dragon,
            ParticleType.Hit_Bear,
            ParticleType.Hit_Boar,
            ParticleType.Hit_Spider,
            ParticleType.Hit_Unicorn,
            ParticleType.Hit_Scorpion,
            ParticleType.Hit_RainbowBeam,
            ParticleType.Hit_Sting,
            ParticleType.Hit_BoltForm,
            ParticleType.Hit_Explosion,

            ParticleType.FirePath,

            ParticleType.LifeSteal_Attacker,
            ParticleType.LifeSteal_Victim,
            ParticleType.BurrowExit,
            ParticleType.BurrowEnter,
            ParticleType.BoltForm,
            ParticleType.WolfBlink,

            ParticleType.Item_Activate_MoveSpeedUp,
            ParticleType.Item_Activate_BonusDamage,
            ParticleType.Item_Activate_ResetCooldown,
            ParticleType.Item_Activate_Retreat,
            ParticleType.Item_Activate_Invulnerability,
            ParticleType.Item_Activate_PotionHeal,
            ParticleType.Item_Activate_SlowSilence,

            ParticleType.Item_Effect_MoveSpeedUp,
            ParticleType.Item_Effect_BonusDamage,
            ParticleType.Item_Effect_ResetCooldown,
            ParticleType.Item_Effect_Retreat,
            ParticleType.Item_Effect_Invulnerability,
            ParticleType.Item_Effect_PotionHeal,
            ParticleType.Item_Effect_SlowSilence,

            ParticleType.Pickup_Heal,
            ParticleType.Pickup_Speed,
            ParticleType.Pickup_Ticket,
            ParticleType.Pickup_Effect_Speed,

            ParticleType.Mount_Disappear,
            ParticleType.Mount_Killed,

            ParticleType.MeleeAttackDust,

            ParticleType.FirePath_Tutorial,
        };
            if (particleTypeList == null) {
                throw new UnityException("Need Init Particle Type");
            }

            // These are initial sizes only, since pools grow on demand: FirePath gets 40,
            // FirePath_Tutorial 30, MeleeAttackDust 10 and every other type 4.
            foreach (ParticleType type in particleTypeList) {
                int amount = 4;
                if (type == ParticleType.FirePath) {
                    amount = 40;
                } else if (type == ParticleType.FirePath_Tutorial) {
                    amount = 30;
                } else {
                    if (type == ParticleType.MeleeAttackDust) {
                        amount = 10;
                    }
                }


                // Prefabs load from Resources at rootPath plus the enum name, such as
                // ParticlePrefab/Hit_Wolf, and are parented under this object.
                Pools.Add(new ParticlePool(type, rootPath + "/" + type.ToString(), amount, this.transform));
            }

        }

        /// <summary>
        /// Pools are matched by name, which is the enum's ToString. The result is null when no pool
        /// matches, and the effect stays where it was placed.
        /// </summary>
        public ParticleSystem Play(ParticleType type, Vector3 position, float duration = -1.0f) {
            ParticleSystem tempPS = null;
            for (int i = 0; i < Pools.Count; i++) {
                if (Pools[i].poolName == type.ToString()) {
                    tempPS = Pools[i].PlayParticle(position, duration);
                }
            }
            return tempPS;
        }

        /// <summary>
        /// Starts the effect at the target's local position. It attaches a follow helper with
        /// rotation off, plus a display helper that stops the effect if the target is destroyed.
        /// </summary>
        public ParticleSystem PlayAndFollow(ParticleType type, Transform target, float duration = -1.0f) {
            ParticleSystem tempPS = null;
            for (int i = 0; i < Pools.Count; i++) {
                if (Pools[i].poolName == type.ToString()) {
                    tempPS = Pools[i].PlayParticle(target.localPosition, duration);
                    tempPS.gameObject.AddComponent<PoolParticleFollowHelper>().SetTarget(target, false); // add component PoolParticleFollowHelper

                    // Retreat effects get no display helper, so they keep playing after their
                    // target is gone, and a warning is logged instead.
                    if (type == ParticleType.Item_Effect_Retreat || type == ParticleType.Item_Activate_Retreat) {
                        Debug.LogWarning("[Exception for Retreat]");
                    } else {
                        tempPS.gameObject.AddComponent<PoolParticleDisplayHelper>().SetTarget(target); // add component PoolParticleDisplayHelper
                    }
                }
            }
            return tempPS;
        }

        /// <summary>
        /// Uses the target's world position and copies only its yaw. Nothing is attached, so the
        /// effect does not move afterwards.
        /// </summary>
        public ParticleSystem PlayAndRotate(ParticleType type, Transform target, float duration = -1.0f) {
            ParticleSystem tempPS = null;
            for (int i = 0; i < Pools.Count; i++) {
                if (Pools[i].poolName == type.ToString()) {
                    tempPS = Pools[i].PlayParticle(target.position, duration);

                    Quaternion newRotation = Quaternion.Euler(0,target.localRotation.eulerAngles.y,0);
                    tempPS.transform.rotation = newRotation;
                }
            }

            return tempPS;
        }

        /// <summary>
        /// Same as PlayAndFollow, except that the follow helper also copies the target's yaw every
        /// frame.
        /// </summary>
        public ParticleSystem PlayAndFollowAndRotate(ParticleType type, Transform target, float duration = -1.0f) {
            ParticleSystem tempPS = null;
            for (int i = 0; i < Pools.Count; i++) {
                if (Pools[i].poolName == type.ToString()) {
                    tempPS = Pools[i].PlayParticle(target.localPosition, duration);
                    tempPS.gameObject.AddComponent<PoolParticleFollowHelper>().SetTarget(target); // add component PoolParticleFollowHelper

                    if (type == ParticleType.Item_Effect_Retreat || type == ParticleType.Item_Activate_Retreat) {
                        Debug.LogWarning("[Exception for Retreat]");
                    } else {
                        tempPS.gameObject.AddComponent<PoolParticleDisplayHelper>().SetTarget(target); // add component PoolParticleDisplayHelper
                    }
                }
            }
            return tempPS;
        }

        /// <summary>
        /// Serializable, so each pool shows in the inspector under Pools.
        /// </summary>
        [Serializable]
        public class ParticlePool {
            public string poolName;
            [SerializeField]
            private ParticleType type;
            [SerializeField]
            private string path;
            [SerializeField]
            private Transform root;
            public List<ParticleSystem> psList;

            /// <summary>
            /// Instantiates amount copies of the prefab at path and parents them under root.
            /// poolName is the type name that the Play methods match against.
            /// </summary>
            public ParticlePool(ParticleType type, string path, int amount, Transform root = null) {
                this.path = path;
                this.root = root;
                this.type = type;
                this.poolName = type.ToString();
                psList = new List<ParticleSystem>();

                GameObject tempGo;
                for (int i = 0; i < amount; i++) {
                    tempGo = Instantiate(Resources.Load(path)) as GameObject;
                    psList.Add(tempGo.GetComponent<ParticleSystem>());
                    tempGo.transform.SetParent(root);
                }
            }

            /// <summary>
            /// Reuses the first instance whose IsAlive(true) is false, meaning it and its children
            /// have finished. If every instance is busy, a new one is loaded and appended, so a
            /// pool never refuses a request and only grows.
            /// </summary>
            public ParticleSystem PlayParticle(Vector3 pos, float duration = -1.0f) {
                ParticleSystem tempPS = null;
                for (int i = 0; i < psList.Count; i++) {
                    if (psList[i].IsAlive(true) == false) {
                        tempPS = psList[i];
                        // Helpers from a previous use are removed first. Otherwise a stale display
                        // helper whose old target is gone would stop the effect right after it
                        // restarts.
                        foreach (PoolParticleDisplayHelper oldHelper in tempPS.GetComponents<PoolParticleDisplayHelper>()) {
                            Destroy(oldHelper);
                        }
                        // The position is local to root, which for pools built by InitPool is the
                        // generator's transform.
                        tempPS.transform.localPosition = pos;
                        tempPS.Play(true);

                        SetParticleDuration(tempPS, duration);
                        return tempPS;
                    }
                }
                // if all are dead, instantiate another one
                if (tempPS == null) {
                    GameObject tempGo;
                    ParticleSystem tempPS_Add;
                    tempGo = Instantiate(Resources.Load(path)) as GameObject;
                    tempPS_Add = tempGo.GetComponent<ParticleSystem>();
                    psList.Add(tempGo.GetComponent<ParticleSystem>());
                    tempGo.transform.SetParent(root);
                    tempGo.transform.localPosition = pos;
                    tempPS_Add.Play(true);
                    tempPS = tempPS_Add;

                    SetParticleDuration(tempPS, duration);
                }
                return tempPS;
            }

            /// <summary>
            /// -1 means keep the prefab's own timing. Any other value goes to a
            /// ParticleDurationHelper, which is added on first use and reused after that.
            /// </summary>
            private void SetParticleDuration(ParticleSystem tempPS, float duration) {
                if (duration != -1.0f) {
                    if (tempPS.GetComponent<ParticleDurationHelper>() != null) { // check has Component(or a script)
                        tempPS.GetComponent<ParticleDurationHelper>().SetDuration(duration);
                    } else {
                        tempPS.gameObject.AddComponent<ParticleDurationHelper>();
                        tempPS.GetComponent<ParticleDurationHelper>().SetDuration(duration);
                    }
                }
            }
        }
    }
}
