/*
 * Plays the mount's animations by driving an Animator found on a child object tagged "MountModel".
 * Awake finds that model and caches MountStats and FlashEffectHandler from the same object.
 * PlayAnim starts a coroutine that maps each listed MountAnim value to a Play or CrossFade of the
 * Animator state with the same name. The two tutorial methods switch between Idle and Move only
 * when base layer 0 is in the other state. ActivateFlash forwards an effect name to the flash
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GA
{
	public class MountAnimManager : MonoBehaviour
	{
		[SerializeField] private MountStats 		mountStats;

		[SerializeField] private GameObject			mountModel;

		[SerializeField] private Animator 			mountAnimator;

		[SerializeField] private FlashEffectHandler	flashEffect;


		private void Awake()
		{
			mountStats		= GetComponent<MountStats>();
			mountModel		= FindMountModel();

			if (mountModel == null)
			{
				Debug.LogWarning("Need mount model, check if the tag is missing");
			}

			mountAnimator	= mountModel.GetComponent<Animator>(); 
			flashEffect		= GetComponent<FlashEffectHandler>();
		}

		private void Start()
		{
		}

		public void Tutorial_MoveFromIdle()
		{
			// Checks layer 0's current state, so repeated calls while already moving, or while
			// mid-transition out of Idle, do nothing.
			if (mountAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				Debug.Log("MOVE FROM IDLE!");

				StartCoroutine(_PlayAnim(MountAnim.Move));
			}
		}

		public void Tutorial_IdleFromMove()
		{
			if (mountAnimator.GetCurrentAnimatorStateInfo(0).IsName("Move"))
			{
				Debug.Log("IDLE FROM MOVE!");

				StartCoroutine(_PlayAnim(MountAnim.Idle));
			}
		}

		public void PlayAnim(MountAnim type)
		{
			StartCoroutine(_PlayAnim(type));
		}

		/// <summary>
		/// Every listed case ends with yield break on the first step, so the Animator call runs
		/// inside StartCoroutine itself; only a value with no case reaches the warning.
		/// </summary>
		IEnumerator _PlayAnim(MountAnim type)
		{
			switch (type)
			{
				case MountAnim.Idle:	  Anim_Idle();	     yield break;
				case MountAnim.Move:	  Anim_Move();	     yield break;
				case MountAnim.Attack:	  Anim_Attack();     yield break;
				case MountAnim.Skill:	  Anim_Skill();	     yield break;
				case MountAnim.Die:		  Anim_Die();		 yield break;
				case MountAnim.Sting:	  Anim_Sting();	     yield break;
				case MountAnim.MatchEnd:  Anim_MatchEnd();   yield break;
				case MountAnim.Burrow:    Anim_Burrow();     yield break;
				case MountAnim.Unburrow:  Anim_Unburrow();   yield break;
			}

			Debug.LogWarning("something wrong here");
		}

		public void ActivateFlash(string effect)
		{
			flashEffect.Activate(effect);
		}

		private void Anim_Idle()
		{
			// CrossFade takes a normalized duration, so Idle blends over half the current state's
			// length, while Move (0.0) switches at once.
			mountAnimator.CrossFade("Idle", 0.5f);
		}

		private void Anim_Move()
		{
			mountAnimator.CrossFade("Move", 0.0f);
		}

		private void Anim_Attack()
		{
			// Play jumps straight to the state with no blending, unlike the Idle, Move and Die
			// crossfades.
			mountAnimator.Play("Attack");
		}

		private void Anim_Skill()
		{
			mountAnimator.Play("Skill");
		}

		private void Anim_Die()
		{
			mountAnimator.CrossFade("Die", 0.2f);
		}

		private void Anim_Sting()
		{
			mountAnimator.Play("Sting");
		}

		private void Anim_MatchEnd()
		{
			mountAnimator.Play("MatchEnd");
		}

		private void Anim_Burrow()
		{
			mountAnimator.Play("Burrow");
		}

		private void Anim_Unburrow()
		{
			mountAnimator.Play("Unburrow");
		}

		/// <summary>
		/// Searches only active Animators on this object and its children; if several carry the
		/// tag, the last one found wins, and null is returned when none does.
		/// </summary>
		private GameObject FindMountModel()
		{
			GameObject ret = null;
			Animator[] anis = transform.GetComponentsInChildren<Animator>();

			foreach (var ani in anis)
			{
				if (ani.gameObject.tag == "MountModel")
				{
					ret = ani.gameObject;
				}
			}

			return ret;
		}
	}
}
