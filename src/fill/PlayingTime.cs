using UnityEngine;

namespace fill
{
    /// <summary>
    /// Time played, leaving out the time between Suspend and Resume.
    /// </summary>
    public class PlayingTime
    {
        private float startTime;
        private float suspendTime;
        private bool suspended;

        public float PastTimeSec
        {
            get { return (suspended ? suspendTime : Time.realtimeSinceStartup) - startTime; }
        }

        public void Reset()
        {
            startTime = Time.realtimeSinceStartup;
            suspended = false;
        }

        public void Suspend()
        {
            suspendTime = Time.realtimeSinceStartup;
            suspended = true;
        }

        public void Resume()
        {
            if (suspended)
            {
                startTime += Time.realtimeSinceStartup - suspendTime;
                suspended = false;
            }
        }
    }
}
