using UnityEngine;

namespace GA
{
    public class TimeCountKeeper
    {
        private readonly float startTime;
        private readonly int duration;
        private bool stopped;

        public TimeCountKeeper(int milliSeconds)
        {
            startTime = Time.time;
            duration = milliSeconds;
        }

        public bool ShouldExecute
        {
            get { return !stopped && GetLeftTimeAsMillSec() <= 0; }
        }

        public float GetLeftTimeAsMillSec()
        {
            return Mathf.Max(0f, duration - (Time.time - startTime) * 1000f);
        }

        public float GetLeftTimeAsSec()
        {
            return GetLeftTimeAsMillSec() * 0.001f;
        }

        public string GetLeftTimeAsMin()
        {
            int seconds = Mathf.CeilToInt(GetLeftTimeAsMillSec() * 0.001f);
            return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
        }

        public void Stop()
        {
            stopped = true;
        }
    }
}
