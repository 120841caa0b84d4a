/*
 * Tracks elapsed time against a fixed duration with pause and resume, plus a small keyed store for
 * values that live as long as the timer. The timer starts running on construction. Elapsed time is
 * the total banked at the last pause plus the time since the last start, with Epoch.Time
 * differences divided by 1000.0.
 */
using System.Collections.Generic;
using RALNOFEN.Utility;
using UnityEngine;

namespace CoreSessionTimer
{
    public class SessionTimer
    {
        public double Duration { get; private set; }
        public bool Paused { get; private set; }
        private double lastTimerStartTime;
        private double elapsedTimeBeforeTimerLastStarted;
        private Dictionary<string, object> customData = new Dictionary<string, object>();

        public SessionTimer(double duration)
        {
            Duration = duration;
            Paused = false;
            lastTimerStartTime = Epoch.Time;
        }
        
        public void Resume()
        {
            if (!Paused)
            {
                return;
            }
            
            Paused = false;
            lastTimerStartTime = Epoch.Time;
        }
        
        public void Pause()
        {
            if (Paused)
            {
                return;
            }

            elapsedTimeBeforeTimerLastStarted = GetCurrentElapsedTime();
            Paused = true;
            lastTimerStartTime = -1;
        }

        public double GetCurrentElapsedTime()
        {
            if (Paused)
            {
                return elapsedTimeBeforeTimerLastStarted;
            }

            // Example: start at 0, pause at 5000 banks 5; resume at 9000, read at 12000 gives 5 +
            // 3 = 8.
            return elapsedTimeBeforeTimerLastStarted + (Epoch.Time - lastTimerStartTime) / 1000.0;
        }
        
        public double GetRemainingTime()
        {
            return Duration - GetCurrentElapsedTime();
        }
        
        public bool IsTimedOut()
        {
            return GetCurrentElapsedTime() > Duration;
        }

        public void SetCustomData<T>(string key, T data)
        {
            customData[key] = data;
        }
        
        public bool TryGetCustomData<T>(string key, out T data)
        {
            // A stored value of another type reads as missing, so an int stored under a key fails
            // when read back as double.
            if (customData.TryGetValue(key, out var obj) && obj is T tData)
            {
                data = tData;
                return true;
            }
            
            data = default;
            return false;
        }
        
    }
}
