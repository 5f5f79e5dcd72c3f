/*
 * Damages a mount's HP at intervals. Dot stores the settings and deals the first hit at once.
 * FixedUpdate then counts the elapsed time and a per-interval counter, calling Dot again each time
 * the counter passes the interval, until the elapsed time exceeds the duration and the component
 * removes itself. Burn and Poison both subtract the amount from HP; None changes nothing.
 */
using UnityEngine;

namespace GA
{
	[RequireComponent(typeof(MountStats))]
	public class MountDot : MonoBehaviour
	{
		public enum Type
		{
			None,
			Burn,
			Poison,
		}

		public MountDot.Type type;

		[SerializeField] private MountStats mountStats;
		[SerializeField] private float amount;
		[SerializeField] private float duration;
		[SerializeField] private float interval;
		[SerializeField] private float elapsed;
		[SerializeField] private float counter;

		void Awake()
		{
			mountStats = GetComponent<MountStats>();
		}

		void FixedUpdate()
		{
			if (elapsed > duration)
			{
				Destroy(this);
			}
			else
			{
				elapsed += Time.fixedDeltaTime;

				// The step that resets the counter adds no time, so ticks come slightly later than
				// every interval.
				if (counter > interval)
				{
					counter = 0.0f;

					Dot(type, amount, duration, interval);
				}
				else
				{
					counter += Time.fixedDeltaTime;
				}
			}
		}

		/// <summary>
		/// Extends the dot to a full duration again without changing its amount or interval.
		/// </summary>
		public void RefreshDot()
		{
			elapsed = 0;
		}

		public void Dot(MountDot.Type type, float amount, float duration, float interval)
		{
			this.type = type;
			this.amount = amount;
			this.duration = duration;
			this.interval = interval;

			switch (type)
			{
				case MountDot.Type.None : break;

				case MountDot.Type.Burn: case MountDot.Type.Poison: mountStats.AddHp(-amount); break;
			}
		}
	}
}
