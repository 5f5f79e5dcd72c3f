/*
 * Holds one stat change as its own component on a mount, with several instances allowed side by
 * side. Buff applies the change to MountStats immediately and records its type and amount. The
 * default duration of -1 marks the buff passive, so the next FixedUpdate removes the component but
 * keeps the stat change. A timed buff counts fixed-step time and, once past its duration, applies
 * the negated amount and destroys itself. OnDestroy stops the slowdown particle for the two
 * slowing types.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GA
{
	[RequireComponent(typeof(MountStats))]
	public class MountBuff : MonoBehaviour
	{
		public enum Type
		{
			None,
			Speed,
			SpeedPercent,
			BonusSpeed,
			Damage,
			AttackRate,
			AttackRange,
			Armor,
            MaxHP,
			HP,
            PercentHP,
			CdRechargingRate,
			Pickup_Damage,
			Pickup_Speed,
			Web_Speed,
			Cripple,
			SkillCooldown,

		}

		/// <summary>
		/// Seconds of fixed-step time since the buff was applied or last refreshed.
		/// </summary>
		[SerializeField] private float counter;
		[SerializeField] private float buffDuration;
		[SerializeField] private float buffAmount;
		public MountBuff.Type buffType;

		/// <summary>
		/// Defaults to true, so a MountBuff added without a Buff call is destroyed on its first
		/// FixedUpdate with type None and no stat change.
		/// </summary>
		[SerializeField] private bool passive = true;

		[SerializeField] private MountStats			mountStats;
		[SerializeField] private ParticleManager	particleManager;
		[SerializeField] private FlashEffectHandler	flashEffect;

		void Awake()
		{
			mountStats			= GetComponent<MountStats>();
			particleManager		= GetComponentInChildren<ParticleManager>();
			flashEffect			= GetComponent<FlashEffectHandler>();
		}

		void FixedUpdate()
		{
			if (passive)
			{
				Destroy(this);
			}
			else
			{
				// Removal happens on the first step after counter exceeds the duration, so the
				// effect lasts at least the duration plus one fixed step.
				if (counter <= buffDuration)
				{
					counter += Time.fixedDeltaTime;
				}
				else
				{
					// Undoes the change through the same MountStats method with the amount
					// negated, e.g. +3 speed is taken back with -3; for Web_Speed and Cripple this
					// call replays the slowdown particle, which OnDestroy stops right after.
					Buff(buffType, -buffAmount);
					Destroy(this);
				}
			}
		}

		private void OnDestroy()
		{
			switch (buffType)
			{
				case Type.Web_Speed: particleManager.StopParticle(ParticleManager.Type.Slowdown); break;
				case Type.Cripple:   particleManager.StopParticle(ParticleManager.Type.Slowdown); break;
			}
		}

#region Buff methods

		/// <summary>
		/// Pickup_Speed shares the BonusSpeed path and Pickup_Damage shares the Damage path;
		/// Web_Speed and Cripple change speed and also start the slowdown particle. SkillCooldown
		/// has no case, so it is only recorded.
		/// </summary>
		public void Buff(Type type, float amount, float duration = -1.0f)
		{
			switch (type)
			{
				case Type.None:              break;
				case Type.Speed:             mountStats.AddSpeed(amount);						 break;
				case Type.SpeedPercent:      mountStats.SetSpeedByPercent(amount);				 break;
				case Type.BonusSpeed:        mountStats.AddBonusMoveSpeed(amount);				 break;
				case Type.Pickup_Speed:      mountStats.AddBonusMoveSpeed(amount);			     break;
				case Type.Damage:		     mountStats.AddDamage(amount);						 break;
				case Type.AttackRange:       mountStats.AddRange(amount);						 break;
				case Type.AttackRate:        mountStats.AddRate(amount);						 break;
				case Type.Armor:		     mountStats.AddArmor(amount);						 break;
				case Type.MaxHP:	         mountStats.AddMaxHp(amount);						 break;
				case Type.HP:		         mountStats.AddHp(amount);							 break;
				case Type.PercentHP:	     mountStats.AddHPByPercent(amount);					 break;

				case Type.Web_Speed:  mountStats.AddSpeed(amount);    particleManager.PlayParticle(ParticleManager.Type.Slowdown, -1.0f); break;
				case Type.Cripple:    mountStats.AddSpeed(amount);    particleManager.PlayParticle(ParticleManager.Type.Slowdown, -1.0f); break;

				case Type.Pickup_Damage:	 mountStats.AddDamage(amount);				         break;
				case Type.CdRechargingRate:  mountStats.AddCdChargingRate(amount);				 break;
			}

			buffType	 = type;
			buffAmount	 = amount;

			// Only exactly -1 means passive; any other value, including 0 or other negatives,
			// becomes a timed buff.
			if (duration == -1.0f)
			{
				passive = true;
			}
			else
			{
				buffDuration = duration;
				passive = false;
			}
		}
#endregion
		/// <summary>
		/// Resets the timer only; the amount is not applied again.
		/// </summary>
		public void RefreshBuff()
		{
			counter = 0.0f;
		}
	}
}
