/*
 * Applies an area effect, chosen by ZoneType, to mounts inside its trigger: damage, heal, burn
 * over time or a speed change. Trigger callbacks keep the targets list, and an InitZone overload
 * configures the zone and sets start. FixedUpdate then waits out delay and either runs Execute
 * once or repeats it each interval until duration is spent. Execute prunes destroyed targets and
 * starts _Execute, which may spawn the particle prefab before applying the effect. One counter
 * serves both the delay timer and the interval timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GA
{
    public class Zone : MonoBehaviour {
        [SerializeField]
        private ZoneType zoneType;

        [SerializeField]
        private List<GameObject> targets;

        [SerializeField]
        private bool start;

        [SerializeField]
        private bool oneShotZone;
        [SerializeField]
        private bool oneShotParticle;
        [SerializeField]
        private bool particleEmitted;


        [SerializeField]
        private float radius;
        [SerializeField]
        private float damage;

        [SerializeField]
        private float delay;
        [SerializeField]
        private float duration;
        [SerializeField]
        private float interval;
        [SerializeField]
        private float counter;
        [SerializeField]
        private float elapsed;

        [SerializeField]
        private GameObject particleObj;

        [SerializeField]
        private Collider myCollider;

        [SerializeField]
        private ParticleSystem particleSystem;

        private void FixedUpdate() {
            if (start) {
                // counter climbs by the fixed step until it reaches delay. Then delay drops to 0,
                // so this branch is skipped afterwards, and counter restarts for the interval
                // timer.
                if (delay > 0) {
                    if (counter < delay) {
                        counter += Time.fixedDeltaTime;
                    } else {
                        delay = 0;
                        counter = 0;
                    }
                } else if (oneShotZone && (particleSystem == null || particleSystem.isEmitting)) {
                    start = false;
                    Execute(zoneType);
                } else {
                    // Repeating mode adds the whole counter to elapsed at each firing, so interval
                    // 0.5 and duration 2 give about four firings. A duration of 0 gives none.
                    if (elapsed < duration) {
                        if (counter < interval) {
                            counter += Time.fixedDeltaTime;
                        } else {
                            elapsed += counter;
                            counter = 0;
                            Execute(zoneType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only objects tagged MountRoot count. Heal zones accept every mount, including the local
        /// one, and all zones accept non-local mounts. The Contains checks keep each entry unique.
        /// </summary>
        private void OnTriggerEnter(Collider other) {
            if (other.tag == "MountRoot") {
                if (zoneType == ZoneType.Heal) {
                    if (!targets.Contains(other.gameObject)) targets.Add(other.gameObject);
                }

                if (!other.GetComponent<MountStats>().localMount) {
                    if (!targets.Contains(other.gameObject)) targets.Add(other.gameObject);
                }
            }
        }

        private void OnTriggerExit(Collider other) {
            if (other.tag == "MountRoot") {
                targets.Remove(other.gameObject);
            }
        }

        public void InitZone(ZoneType zoneType, float radius, float damage, bool oneShot = true, float delay = 0f, float duration = 0f, float interval = 0f) {
            this.zoneType = zoneType;
            this.radius = radius;
            this.damage = damage;
            this.oneShotZone = oneShot;
            this.delay = delay;
            this.duration = duration;
            this.interval = interval;
            start = true;
        }

        /// <summary>
        /// Places the zone and forces one-shot mode. delay, duration and interval keep their
        /// serialized values.
        /// </summary>
        public void InitZone(ZoneType zoneType, Vector3 position, Quaternion rotation, Vector3 scale, float damage) {
            this.zoneType = zoneType;
            transform.localPosition = position;
            transform.localRotation = rotation;
            transform.localScale = scale;
            this.damage = damage;
            this.oneShotZone = true;
            start = true;
        }

        /// <summary>
        /// Heal particles become centred children, so they move with the zone. Other types are left
        /// free at the zone's spawn position.
        /// </summary>
        private void InitParticle() {
            if (particleObj == null) return;

            if (zoneType == ZoneType.Heal) {
                GameObject temp =  (GameObject)Instantiate(particleObj, transform.position, transform.localRotation);
                temp.transform.SetParent(transform);
                temp.transform.localPosition = Vector3.zero;
            } else {
                Instantiate(particleObj, transform.position, transform.localRotation);
            }
            

        }

        private void Execute(ZoneType zoneType) {
            RemoveNullObjs();
            StartCoroutine(_Execute(this.zoneType));
        }

        private void DisableCollider() {
            particleEmitted = false;

            if (myCollider != null) {
                myCollider.enabled = false;
            }
        }


        /// <summary>
        /// With oneShotParticle set, the particles spawn and the collider turns on only on the
        /// first call. DisableCollider runs after duration seconds and clears the flag, which
        /// allows the next spawn. The coroutine ends at once, so every effect is applied inside
        /// StartCoroutine.
        /// </summary>
        private IEnumerator _Execute(ZoneType zoneType) {
            if (oneShotParticle && !particleEmitted) {
                particleEmitted = true;

                if (myCollider != null) {
                    myCollider.enabled = true;
                }

                InitParticle();
                Invoke("DisableCollider", duration);
            }
            if (!oneShotParticle) {
                InitParticle();
            }

            // AOE and Firewall skip the local mount, while Heal and Swamp touch every target. AOE
            // damage is therefore a negative HP buff, and Heal adds damage as HP.
            switch (zoneType) {
                case ZoneType.AOE:
                    RemoveNullObjs();
                    foreach (GameObject go in targets) {
                        if (go != null && !go.GetComponent<MountStats>().localMount) {
                            go.GetComponent<MountBuffManager>().AddBuff(MountBuff.Type.HP, -damage, -1f);
                        }

                    }
                    break;
                case ZoneType.Firewall:
                    foreach (GameObject go in targets) {
                        if (go != null && !go.GetComponent<MountStats>().localMount) {
                            go.GetComponent<MountBuffManager>().AddDot(MountDot.Type.Burn, damage, interval, interval);
                        }

                    }
                    break;
                case ZoneType.Heal:
                    foreach (GameObject go in targets) {
                        go.GetComponent<MountBuffManager>().AddBuff(MountBuff.Type.HP, damage, -1f);
                    }
                    break;
                case ZoneType.Swamp:
                    foreach (GameObject go in targets) {
                        go.GetComponent<MountBuffManager>().AddBuff(MountBuff.Type.SpeedPercent, damage, interval * 2);
                    }
                    break;
            }
            yield break;
        }
        

        private void Resize() {
            transform.localScale = new Vector3(radius * 2, radius * 2, radius * 2);
        }

        /// <summary>
        /// Decrementing i after a removal rechecks the slot that the next element shifted into.
        /// Destroyed Unity objects compare equal to null, so this also drops despawned mounts.
        /// </summary>
        private void RemoveNullObjs() {
            for (int i = 0; i < targets.Count; i++) {
                if (targets[i] == null) {
                    targets.Remove(targets[i]);
                    i--;
                }
            }
        }

        public enum ZoneType {
            AOE,
            Heal,
            Firewall,
            Swamp
        }
    }
}
