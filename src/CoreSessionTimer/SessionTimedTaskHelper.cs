/*
 * Connects one task to a named session timer chosen by its properties. The constructor looks the
 * timer up, ResumeTimer restarts it when the task begins, ShouldEndTask reports a timeout the task
 * should act on, and FinalizeAndSetOutputs writes the repeat and continue flags back into the
 * properties. When UseSession is false or the key has no timer, the timer stays null and every
 * method does nothing or returns false.
 */
using UnityEngine;

namespace CoreSessionTimer
{
    public class SessionTimedTaskHelper
    {
        private SessionTimer sessionTimer;
        private ISessionTimedTaskProperties properties;

        public SessionTimedTaskHelper(ISessionTimedTaskProperties props)
        {
            properties = props;
            
            if (properties.UseSession)
            {
                sessionTimer = SessionTimerManager.Instance.GetTimer(properties.Key);
                if (sessionTimer == null)
                { 
                    Debug.LogError($"Trying to use session timer (key={properties.Key}), but session doesn't exist!");
                }
            }
        }
        
        public void ResumeTimer()
        {
            sessionTimer?.Resume();
        }

        public bool ShouldEndTask()
        {
            return sessionTimer != null && properties.InterruptTaskOnSessionEnd && sessionTimer.IsTimedOut();
        }
        
        public void FinalizeAndSetOutputs(bool repeatDesired)
        {
            if (sessionTimer == null)
            {
                return;
            }
            
            var shouldRepeat = repeatDesired;
            var hasTimeRemaining = !sessionTimer.IsTimedOut();
            
            shouldRepeat &= hasTimeRemaining;
            shouldRepeat &= sessionTimer.GetRemainingTime() > properties.MinTimeForRepeat;

            // A missing "repeats" entry reads as 0. Example: repeatDesired true, 120 left,
            // MinTimeForRepeat 60, count 1, MaxRepeatCount 2 gives a repeat and stores 2; the next
            // call then refuses and resets the count to 0.
            sessionTimer.TryGetCustomData("repeats", out int currentRepeats);
            shouldRepeat &= currentRepeats < properties.MaxRepeatCount;
            currentRepeats = shouldRepeat ? currentRepeats + 1 : 0;
            sessionTimer.SetCustomData("repeats", currentRepeats);
            
            properties.ShouldRepeat = shouldRepeat;
            properties.ShouldContinueSession = hasTimeRemaining;

            if (properties.PauseTimerOutsideTask)
            {
                sessionTimer.Pause();
            }
        }
    }
}
