/*
 * Keeps a pooled particle effect on its target's X and Z position, with Y pinned to 0, and
 * optionally on its yaw, for as long as the effect is alive. Once IsAlive(true) reports the effect
 * finished, the helper destroys itself, so the reused instance carries no stale follower. If the
 * target is destroyed, the effect freezes where it is.
 */
using UnityEngine;

namespace GA {
    public class PoolParticleFollowHelper : MonoBehaviour {
        [SerializeField]
        private Transform target;

        [SerializeField]
        private ParticleSystem ps;

        [SerializeField]
        private bool isRotateWithTarget;

        // Use this for initialization
        void Awake() {
            ps = GetComponent<ParticleSystem>();
        }

        // Update is called once per frame
        void Update() {
            if (ps.IsAlive(true) == true) {
                FollowTarget();

                if (isRotateWithTarget) {
                    RotateWithTarget();
                }

            } else {
                Destroy(this);
            }
        }

        private void FollowTarget() {
            if (target == null) {
                return;
            }
            Vector3 newPos = new Vector3(target.localPosition.x, 0, target.localPosition.z);
            transform.position = newPos;
        }

        private void RotateWithTarget() {
            if (target == null) {
                return;
            }
            Quaternion newRotation = Quaternion.Euler(0, target.localRotation.eulerAngles.y, 0);
            transform.localRotation = newRotation;
        }

        /// <summary>
        /// Rotation defaults to on; PlayAndFollow passes false.
        /// </summary>
        public void SetTarget(Transform target, bool isRotateWithTarget = true) {
            this.target = target;
            this.isRotateWithTarget = isRotateWithTarget;
        }

    }
}
