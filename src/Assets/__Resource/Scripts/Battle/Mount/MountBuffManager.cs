/*
 * Applies buffs and damage over time to a mount by adding MountBuff or MountDot components, or by
 * refreshing an existing one of the same type. Buff calls also show a localized floating text
 * through the scene's ArenaNotification for the types that have one. Start caches MountStats and
 * the ArenaNotification these calls use. The two damage methods scale a value by the params of
 * passive skills held in MountStats.
 */
using UnityEngine;

namespace GA
{
	public class MountBuffManager : MonoBehaviour
	{
		private MountStats mountStats;

		private ArenaNotification arenaNotification;

		void Start()
		{
			mountStats = GetComponent<MountStats>();

			arenaNotification = (ArenaNotification) FindObjectOfType(typeof(ArenaNotification));
		}

		public void AddBuff(MountBuff.Type type, float amount, float duration = -1.0f)
		{
			// Always adds a new component, so two calls of +2 speed stack to +4.
			MountBuff buff = gameObject.AddComponent<MountBuff>();
			buff.Buff(type, amount, duration);

			ShowBuffTextEffect(type, amount);
		}

		/// <summary>
		/// When a buff of the same type exists, its timer is reset and the new amount is ignored
		/// even if it differs, so the stat is not changed twice; every matching component is
		/// refreshed and each refresh shows the text.
		/// </summary>
		public void AddBuff_RefreshAble(MountBuff.Type type, float amount, float duration = -1.0f)
		{
			if (GetComponent<MountBuff>() == null)
			{
				MountBuff buff = gameObject.AddComponent<MountBuff>();
				buff.Buff(type, amount, duration);

				ShowBuffTextEffect(type, amount);
			}
			else
			{
				bool found = false;

				MountBuff[] buffs = GetComponents<MountBuff>();

				foreach (var buff in buffs)
				{
					if (buff.buffType == type)
					{
						found = true;
						buff.RefreshBuff();

						ShowBuffTextEffect(type, amount);
					}
				}

				if (!found)
				{
					MountBuff buff = gameObject.AddComponent<MountBuff>();
					buff.Buff(type, amount, duration);

					ShowBuffTextEffect(type, amount);
				}
			}
		}

		/// <summary>
		/// Same add-or-refresh rule as AddBuff_RefreshAble; a refresh restarts the elapsed time but
		/// keeps the old amount and interval, and a new dot deals its first hit at once through
		/// Dot.
		/// </summary>
		public void AddDot(MountDot.Type type, float amount, float duration, float interval)
		{
			if (GetComponent<MountDot>() == null)
			{
				MountDot dot = gameObject.AddComponent<MountDot>();

				dot.Dot(type, amount, duration, interval);
			}
			else
			{
				bool found = false;

				MountDot[] dots = GetComponents<MountDot>();

				foreach (var dot in dots)
				{
					if (dot.type == type)
					{
						found = true;
						dot.RefreshDot();
					}
				}

				if (!found)
				{
					MountDot dot = gameObject.AddComponent<MountDot>();

					dot.Dot(type, amount, duration, interval);
				}
			}
		}

		/// <summary>
		/// Types with no case, such as Armor, leave the key empty and show nothing.
		/// </summary>
		private void ShowBuffTextEffect(MountBuff.Type type, float amount)
		{
			string textKey = string.Empty;

			switch(type)
			{
				case MountBuff.Type.Cripple:				textKey = "arena/condition_slow";			       break;
				case MountBuff.Type.Web_Speed:				textKey = "arena/condition_slow";			       break;
				case MountBuff.Type.Damage:					textKey = "arena/condition_damage_boost";		   break;
				case MountBuff.Type.Pickup_Speed:			textKey = "arena/condition_speedup";			   break;

				// A zero change shows no text; a positive amount reads as speed up and a negative
				// one as slow.
				case MountBuff.Type.Speed:					if (amount == 0)   return;
																					textKey = amount > 0 ? "arena/condition_speedup" : "arena/condition_slow";  break;

				case MountBuff.Type.BonusSpeed:				if (amount == 0)   return;
																					textKey = amount > 0 ? "arena/condition_speedup" : "arena/condition_slow";  break;

				// SpeedPercent treats 100 as unchanged, so 120 shows speed up and 80 shows slow.
				case MountBuff.Type.SpeedPercent:			if (amount == 100) return;
																					textKey = amount > 100 ? "arena/condition_speedup" : "arena/condition_slow";  break;
			}

			if (!string.IsNullOrEmpty(textKey))
			{
				// The key is localized with I2 Localization and shown upper-cased above this
				// mount.
				arenaNotification.ShowWorldSpaceNotification(I2.Loc.ScriptLocalization.Get(textKey).ToUpper(), this.transform, false);
			}
		}

		public float Buff_Honor(float damage)
		{
			// Scales the damage up by the skill's param divided by 100; without the skill it
			// returns the damage unchanged.
			if (mountStats.GetSkill(Db.SkillType.PAS_Honor) != null)
			{
				return damage = damage * ( 1 + (mountStats.GetSkill(Db.SkillType.PAS_Honor).param / 100) );
			}

			return damage;
		}

		public float Buff_Stone(float damage)
		{
			if (mountStats.GetSkill(Db.SkillType.PAS_Stone) != null)
			{
				// Scales the damage down by param divided by 100, so a param of 100 or more brings
				// the result to zero or below.
				return damage = damage * (1 - (mountStats.GetSkill(Db.SkillType.PAS_Stone).param / 100));
			}

			return damage;
		}
	}
}
