/*
 * Wraps the ParticleSystem on the same object and stops it at start. Callers can then play it at
 * its starting local position or at a given position.
 */
using UnityEngine;

namespace Prirofen.UI.Widgets{
	public class UIParticleSystem : MonoBehaviour
	{
		private const float Z_DEPTH = 500f;

		Transform myTransform;
		Vector3 defaultPosition;
		ParticleSystem particle;
		
		// Cache Transform
		void Start()
		{
			myTransform = transform;
			defaultPosition = myTransform.localPosition;
			
			particle = (ParticleSystem)GetComponent(typeof(ParticleSystem));
			
			// Stop particle
			Stop ();
		}

		public void SetPosition(Vector3 pos)
		{
			// A placed effect keeps a fixed local depth of 500, whatever z the caller passes.
			pos.z = Z_DEPTH;
			myTransform.localPosition = pos;
		}
		
		public void SetToDefaultPosition()
		{
			myTransform.localPosition = defaultPosition;
		}
		
		public void Play()
		{
			particle.Play (true);
		}
		
		public void Stop()
		{
			particle.Stop();
		}
	}
}
