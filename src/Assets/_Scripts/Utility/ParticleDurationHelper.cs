/*
 * Stops every child particle system after a chosen delay: SetDuration stores the delay and starts
 * a coroutine, and each call schedules another stop.
 */
using UnityEngine;
using System.Collections;

namespace GA
{
	public class ParticleDurationHelper : MonoBehaviour {
		[SerializeField]
		ParticleSystem[] psList;

		[SerializeField]
		float targetDuration;
		
		void Awake()	
		{
			psList = GetComponentsInChildren<ParticleSystem>();
		}

		public void SetDuration(float duration)
		{
			targetDuration = duration;
			StartCoroutine(_Execute());
		}

		IEnumerator _Execute()
		{
			yield return new WaitForSeconds(targetDuration);
			foreach(ParticleSystem ps in psList){
				ps.Stop();
			}
		}
	}
}
