/*
 * Plays and stops one mount's particle effects by category: Init finds child objects by name, and
 * PlayParticle or StopParticle drives every ParticleSystem under the object chosen for a Type.
 * Both calls share targetParticle as scratch state, and timed plays run as coroutines.
 */
using UnityEngine;
using System.Collections;

namespace GA
{
	public class ParticleManager : MonoBehaviour {
		public enum Type{
			Die,
			Attack,
			Skill_Started,
			Stunned,
			Slowdown,
			Poisoned
		}

		/// <summary>
		/// Scratch field overwritten by each play or stop call; it holds no lasting state.
		/// </summary>
		GameObject targetParticle;

		[SerializeField]
		GameObject mountDieParticle;
		[SerializeField]
		GameObject mountAttackParticle;
		[SerializeField]
		GameObject mountSkillParticle;
		[SerializeField]
		GameObject mountStunnedParticle;
		[SerializeField]
		GameObject mountSlowdownParticle;
		[SerializeField]
		GameObject mountPoisonedParticle;

		// Use this for initialization
		void Start () {
			Init();
		}

		void Init(){
			// GetComponentsInChildren includes this object too; each transform goes to the first
			// name test it passes, and a later match overwrites an earlier one, so the last
			// matching child wins. Types with no matching child keep their serialized value.
			Transform[] transList = transform.GetComponentsInChildren<Transform>();
			foreach(Transform trans in transList){
				if(trans.name.Contains("MountDie")){
					mountDieParticle = trans.gameObject;
				}else if(trans.name.Contains("MountAttack")){
					mountAttackParticle = trans.gameObject;
				}else if(trans.name.Contains("MountSkill")){
					mountSkillParticle = trans.gameObject;
				}else if(trans.name.Contains("MountStunned")){
					mountStunnedParticle = trans.gameObject;
				}else if(trans.name.Contains("MountSlowdown")){
					mountSlowdownParticle = trans.gameObject;
				}else if(trans.name.Contains("MountPoisoned")){
					mountPoisonedParticle = trans.gameObject;
				}
			}
		}

		/// <summary>
		/// A duration of -1 plays without a timed stop.
		/// </summary>
		public void PlayParticle(Type type, float duration = -1){
			StartCoroutine(_PlayParticle(type, duration));
		}

		IEnumerator _PlayParticle(Type type, float duration){
			switch(type){
			case Type.Die:
				targetParticle = mountDieParticle;
				break;
			case Type.Attack:
				targetParticle = mountAttackParticle;
				break;
			case Type.Skill_Started:
				targetParticle = mountSkillParticle;
				break;
			case Type.Stunned:
				targetParticle = mountStunnedParticle;
				break;
			case Type.Slowdown:
				targetParticle = mountSlowdownParticle;
				break;
			case Type.Poisoned:
				targetParticle = mountPoisonedParticle;
				break;
			}
			
			// Play all particles on target particle
			ParticleSystem[] psList = null;
			// psList is captured before the wait, so the timed stop reaches the same systems even
			// if targetParticle is reassigned meanwhile.
			if(targetParticle != null){
				psList = targetParticle.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem ps in psList){
					ps.Play();
				}

				// Special: duration
				if(duration != -1){
					// The timed stop lets live particles fade out, and a StopParticle call in
					// between does not cancel it; duration 2 stops emission 2 s after play.
					yield return new WaitForSeconds(duration);

					foreach(ParticleSystem ps in psList){
						ps.Stop();
					}
				}
			}
		}

		public void StopParticle(Type type){
			switch(type){
			case Type.Die:
				targetParticle = mountDieParticle;
				break;
			case Type.Attack:
				targetParticle = mountAttackParticle;
				break;
			case Type.Skill_Started:
				targetParticle = mountSkillParticle;
				break;
			case Type.Stunned:
				targetParticle = mountStunnedParticle;
				break;
			case Type.Slowdown:
				targetParticle = mountSlowdownParticle;
				break;
			case Type.Poisoned:
				targetParticle = mountPoisonedParticle;
				break;
			}
			
			ParticleSystem[] psList = null;
			if(targetParticle != null){
				psList = targetParticle.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem ps in psList){
					ps.Stop();
					// Unlike the timed stop, this also clears live particles at once, children
					// included.
					ps.Clear(true);
				}
			}
		}
	}
}
