/*
 * Carries the inter-trial interval and the trial timeout settings; VoiceTask casts the task's
 * timing config to this type when building feedback and view configs.
 */
using TaskPattern;

namespace VoiceTask
{
    /**
     * Data-driven timing config for the voice task
     */
    public class VoiceTaskTimingConfig : GeneralTaskTimingConfig
    {
        public IInterTrialsTimeMS TrialsIntervalMs { get; private set; }
        public ITimeOutTimeMS TrialTimeoutTime { get; private set; }

        public VoiceTaskTimingConfig(IInterTrialsTimeMS trialsIntervalMs, ITimeOutTimeMS trialTimeoutTime)
        {
            TrialsIntervalMs = trialsIntervalMs;
            TrialTimeoutTime = trialTimeoutTime;
        }
    }
}
