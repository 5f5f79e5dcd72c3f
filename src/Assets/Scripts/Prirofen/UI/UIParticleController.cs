/*
 * Static access point for playing UI particle effects by type. Awake stores this instance in
 * Instance, and each call looks up the first list entry of the given type, then plays, moves or
 * stops its UIParticleSystem.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Prirofen.UI.Widgets{
	public class UIParticleController : MonoBehaviour 
	{
		public static UIParticleController Instance;
		
		// Enumeration to hold the the different particletypes 
		public enum ParticleTypes{
			Coins,
			Diamonds,
			Tickets,
			Cash,
			Sparks,
			Explosion,
			GetCurrency
		}
		
		[System.Serializable]
		public struct ParticleItem{
			public ParticleTypes type;
			public UIParticleSystem particle;
		}
		
		public List<ParticleItem> particleList;
		
		private void Awake()
		{
			// The last instance to awake replaces any earlier one.
			Instance = this;
		}

		private UIParticleSystem GetParticleByType(ParticleTypes type)
		{
			UIParticleSystem particle = null;

			// For a missing type, Find returns a default struct whose particle is null, so the
			// callers' null checks cover both a missing entry and an unassigned particle.
			return particleList.Find(x => type.Equals(x.type)).particle;
		}
		
		public void PlayParticle(ParticleTypes type)
		{				
			UIParticleSystem particle  =  GetParticleByType(type);

			// Test if particle is set
			if(particle != null)
			{
				particle.SetToDefaultPosition();
				particle.Play();
			}
		}

		public void PlayParticleAtPosition(ParticleTypes type, Vector3 pos)
		{				
			UIParticleSystem particle  =  GetParticleByType(type);
			
			// Test if particle is set
			if(particle != null)
			{
				particle.SetPosition(pos);
				particle.Play();
			}
		}
		
		public void StopParticle(ParticleTypes type)
		{
			UIParticleSystem particle  =  GetParticleByType(type);
			
			// Test if particle is set
			if(particle != null)
			{
				particle.Stop();
			}
			
		}
	}
}
