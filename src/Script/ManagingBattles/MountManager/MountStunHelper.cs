/*
 * Puts a mount through a short hop and then a stun, switching off its attack, movement and
 * networked skill components for the whole time and turning them back on at the end. The component
 * references are looked up one second after Start, so a stun before then works with whatever the
 * inspector assigned. Stun ignores calls while a hop is running. RetreatStun switches off the same
 * three components and then waits out its duration.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

namespace GA
{
    public class MountStunHelper : MonoBehaviour
    {
        /// <summary>
        /// Set only during the hop part of the stun sequence. A Stun call after landing, while the
        /// mount is still stunned, is accepted and starts another sequence.
        /// </summary>
        [SerializeField]
        bool isJumping = false;

        [SerializeField]
        MountAttack mountAttack;
        [SerializeField]
        MountMovement mountMovement;
        [SerializeField]
        NetworkMountSkillManager networkMountSkillManager;
        [SerializeField]
        ParticleManager particleManager;

        public readonly float jumpHeight = 12.0f;
        public readonly float jumpDuration = 0.25f;

        private void Start()
        {
            StartCoroutine(_InitComponent(1));
        }

        IEnumerator _InitComponent(float delay)
        {
            yield return new WaitForSeconds(delay);

            mountAttack = GetComponent<MountAttack>();
            mountMovement = GetComponent<MountMovement>();
            networkMountSkillManager = GetComponent<NetworkMountSkillManager>();
            particleManager = GetComponentInChildren<ParticleManager>();
        }

        public void Stun(float duration = 1.0f)
        {
            if (!isJumping)
            {
                StartCoroutine(_StunSequence(duration));
            }
        }
        public void RetreatStun(float duration = 2)
        {
            StartCoroutine(_RetreatStun(duration));
        }

        IEnumerator _StunSequence(float duration)
        {
            mountAttack.enabled = false;
            if(mountMovement != null)
                mountMovement.enabled = false;
            networkMountSkillManager.enabled = false;

            isJumping = true;
            transform.DOLocalJump(transform.localPosition, jumpHeight, 1, jumpDuration);

            yield return new WaitForSeconds(jumpDuration);

            isJumping = false;

            particleManager.PlayParticle(ParticleManager.Type.Stunned);
            // Waits out the rest of the stun. With the default duration 1.0 and jumpDuration 0.25,
            // the mount stays stunned 0.75 s after landing, 1.0 s in total.
            yield return new WaitForSeconds(duration - jumpDuration);

            mountAttack.enabled = true;
            if (mountMovement != null)
                mountMovement.enabled = true;
            networkMountSkillManager.enabled = true;

            particleManager.StopParticle(ParticleManager.Type.Stunned);
        }

        IEnumerator _RetreatStun(float duration)
        {
            mountAttack.enabled = false;
            if (mountMovement != null)
                mountMovement.enabled = false;
            networkMountSkillManager.enabled = false;

            yield return new WaitForSeconds(duration);
        }
    }
}
