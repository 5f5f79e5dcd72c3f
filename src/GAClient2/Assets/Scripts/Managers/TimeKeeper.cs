using UnityEngine;

namespace GA
{
	public class TimeKeeper
	{
		float interval;
		float startTime;

		public TimeKeeper(int milliseconds)
		{
			interval = milliseconds * 0.001f;
			Reset();
		}

		public bool ShouldExecute
		{
			get { return Time.time - startTime >= interval; }
		}

		public void Reset()
		{
			startTime = Time.time;
		}
	}
}
