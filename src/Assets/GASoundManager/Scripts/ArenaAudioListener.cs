/*
 * Creates an AudioListener on its own object at Awake, publishes itself through the static
 * Instance, and in LateUpdate copies the position of the transform passed to SetTarget, so sound
 * is heard from that object. On and Off toggle the listener added in Awake, so they depend on
 * Awake having run first.
 */
using UnityEngine;

namespace GA
{
    public class ArenaAudioListener : MonoBehaviour
    {
        public static ArenaAudioListener Instance;

        [SerializeField]
        private AudioListener audioListener;
        [SerializeField]
        private Transform target;

        #region START
        void Awake()
        {
            Instance = this;
            audioListener = gameObject.AddComponent<AudioListener>();
            DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("SFX_Crystal_Spawn");
        }

        #endregion

        #region  UPDATE
        // Update is called once per frame
        void LateUpdate()
        {
            FollowTarget();
        }

        void FollowTarget()
        {
            if (target == null)
            {
                return;
            }

            // Copies local position onto local position, which matches the target's world position
            // only when both objects sit under parents with the same transform.
            transform.localPosition = target.transform.localPosition;
        }
        #endregion

        #region INTERNAL
        void EnableAudioListener()
        {
            audioListener.enabled = true;
        }
        #endregion

        #region PUBLIC FUNCTION
        public void SetTarget(Transform target)
        {
            this.target = target;
        }
        public void On()
        {
            audioListener.enabled = true;
        }

        public void Off()
        {
            audioListener.enabled = false;
        }
        #endregion
    }
}
