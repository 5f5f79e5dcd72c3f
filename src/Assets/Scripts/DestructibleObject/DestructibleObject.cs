/*
 * Tracks hit points for a destructible crystal and plays its spawn, hit and break sound and visual
 * feedback. HP changes in two ways: SyncHP overwrites it with a given value and, at zero or below,
 * raises DestructibleEvent. TakeDamage instead subtracts locally and, at zero or below, notifies
 * the tutorial manager. SendPacket sends the map index and a damage amount over the network.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using GA.Network;
using System;

namespace GA
{
	public class TakeDamageEventArgs : EventArgs{  
		public TakeDamageEventArgs() { }
		public float Damage{ set; get; }
	}
	
	public class DestoryEventArgs : EventArgs{
		public DestoryEventArgs() { }
	}

	public class DestructibleObject : GameComponentBase
	{
		/// <summary>
		/// Identifies this object in the packets built by SendPacket.
		/// </summary>
		public int IndexOnMap;
		
		public int BuffId;
		
		#region Events

		public event EventHandler DestructibleEvent;

		#endregion

		public DieAction    DieAction;
		public DamageAction DamageAction;
		
		[SerializeField]
		private float maxHP = 1000f;
		
		public FlashEffectHandler flashEffect;
		
		public ParticleSystem hitParticles;
		public ParticleSystem destroyParticles;
		public ParticleSystem spawnParticles;
		
		public Animator crystalAnimator;
		public string  crystalSpawnAnimation;
		
		[SerializeField]
		private float hp;
		
		public float HP
		{
			get { return this.hp; }
		}
		
		public float MAXHP
		{
			get { return this.maxHP; }
			set	{ maxHP = value; }
		}

		// Use this for initialization
		void OnEnable () {
			// Refills HP each time the object is enabled, so a re-enabled crystal starts at full
			// health.
			hp = maxHP;
			MasterAudio.PlaySound3DAtVector3("SFX_Crystal_Spawn", transform.position, 1f);
			if (spawnParticles != null)
				spawnParticles.Play(true);
			crystalAnimator.Play (crystalSpawnAnimation, -1, 0f);
		}
		
		void Start() {
			InstantiateManager.Instance.Inst_DestructibleObjUI(this.gameObject);
		}
		
		public void Tutorial_ForceRespawn()
		{
			InstantiateManager.Instance.Inst_DestructibleObjUI(this.gameObject);
		}

		/// <summary>
		/// Assigns rather than subtracts, so the same value synced twice does not stack; a value of
		/// 0 or below takes the break path.
		/// </summary>
		public void SyncHP(float newHP) {
			hp = newHP;
			if (hp <= 0) {
				OnDie ();
				MasterAudio.PlaySound3DAtVector3("SFX_Crystal_Break", transform.position, 1f);
			} else {
				MasterAudio.PlaySound3DAtVector3("SFX_Crystal_Hit", transform.position, 1f);
				if(flashEffect != null)
					flashEffect.Activate("HitStandard");
				
				if(hitParticles != null)
					hitParticles.Play(true);
			}

		}
		// Die 
		void OnDie()
		{
			DestoryEventArgs args = new DestoryEventArgs();
			
			DestructibleEvent(this,args);
			
			if(destroyParticles != null)
				destroyParticles.Play(true);

		}

		void OnDie_Local() {
			if (destroyParticles != null)
				destroyParticles.Play (true);
			/*If the local player is playing the tutorial, detects if he has destroyed a crystal*/
			TutorialManager.Instance.CrystalBuffShattered();
		}

		public void TakeDamage(float damage)
		{
			// HP is not clamped: 50 HP minus 80 damage leaves -30, which still counts as broken.
			hp -= damage;
			if (hp <= 0) {
				OnDie_Local();
				MasterAudio.PlaySound3DAtVector3("SFX_Crystal_Break", transform.position, 1f);
			} else {
				MasterAudio.PlaySound3DAtVector3("SFX_Crystal_Hit", transform.position, 1f);
				if (flashEffect != null)
					flashEffect.Activate ("HitStandard");
			
				if (hitParticles != null)
					hitParticles.Play (true);
			}
		}

		public void ForceSpawn()
		{
			hp = maxHP;
		}

		public void SendPacket(float damage) {
			GAPacket packet = new GAPacket(CustomEventCode.DestructiblePodiumDamaged, null, true);
			// The index is written before the damage, so the fields are read in that order.
			packet.SetInt(this.IndexOnMap);
			packet.SetFloat(damage);
			PhotonNetwork.Instance.Send(packet);
			UnityEngine.Debug.Log("Buff Attacked");
		}
	}
}
