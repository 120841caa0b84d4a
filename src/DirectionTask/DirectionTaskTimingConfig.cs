/*
 * Holds the two timing values of the direction task, the interval between trials and the trial
 * timeout, both fixed once by the constructor.
 */
using TaskPattern;
namespace DirectionTask
{
    public class DirectionTaskTimingConfig : GeneralTaskTimingConfig
    {
        public IInterTrialsTimeMS TrialsIntervalMs{ get; private set; }
        public ITimeOutTimeMS TrialTimeoutTime{ get; private set; }

        public DirectionTaskTimingConfig(IInterTrialsTimeMS trialsIntervalMs, ITimeOutTimeMS trialTimeoutTime)
        {
            this.TrialsIntervalMs = trialsIntervalMs;
            this.TrialTimeoutTime = trialTimeoutTime;
        }
    }
}
