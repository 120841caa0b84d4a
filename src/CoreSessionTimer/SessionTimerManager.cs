/*
 * Process-wide registry of session timers by key, created lazily on first use of Instance. Battery
 * stages start a timer with a duration or remove it by key. Tasks and debug views find timers
 * through GetTimer, which returns null for unknown keys.
 */
using System;
using System.Collections.Generic;
using Stimuli;
using UnityEngine;



namespace CoreSessionTimer
{
    public class SessionTimerManager
    {
        private static readonly Lazy<SessionTimerManager> instance = new Lazy<SessionTimerManager>(() => new SessionTimerManager());
        public static SessionTimerManager Instance => instance.Value;

        private Dictionary<string, SessionTimer> timers = new Dictionary<string, SessionTimer>();
        
        private SessionTimerManager() {}

        /// <summary>
        /// An empty or null key throws before any change; an unknown options type is only logged.
        /// </summary>
        public void RunBatteryStage(SessionTimerStageInfo stageInfo)
        {
            if (string.IsNullOrEmpty(stageInfo.Key))
            {
                throw new ArgumentException("Session Timer key cannot be empty!");
            }

            switch (stageInfo.Options)
            {
                case StartSessionTimerProperties startConfig:
                    AddTimer(stageInfo.Key, startConfig.Duration);
                    break;
                
                case EndSessionTimerProperties:
                    RemoveTimer(stageInfo.Key);
                    break;
                
                default:
                    Debug.LogError($"Session options for {stageInfo.Options.GetType()} is not implemented!");
                    break;
            }
        }
        
        /// <summary>
        /// A key already present keeps its running timer, so a second start neither resets it nor
        /// changes its duration.
        /// </summary>
        public void AddTimer(string key, double duration)
        {
            if (timers.ContainsKey(key))
            {
                return;
            }
            
            timers.Add(key, new SessionTimer(duration));
        }
        
        public SessionTimer GetTimer(string key)
        {
            return timers.GetValueOrDefault(key);
        }
        
        public void RemoveTimer(string key)
        {
            // Removing an unknown key does nothing, and holders of a removed timer keep their
            // reference to it.
            timers.Remove(key);
        }
        
        public void ClearAllTimers()
        {
            timers.Clear();
        }
    }
}
