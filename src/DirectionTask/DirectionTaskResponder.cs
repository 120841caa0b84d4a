/*
 * Adds the direction task's timeout rules to the general responder and marks the response view as
 * timed out when the timer fires.
 */
using RALNOFEN.Analytics;
using RALNOFEN.Audio;
using TaskPattern;
using _Tasks._EFMat.Shared.GTP;

namespace DirectionTask
{
    public class DirectionTaskResponder : GeneralTaskResponder
    {
        private DirectionTaskResponderConfig _config => Config as DirectionTaskResponderConfig;

        protected override bool CanTimeout()
        {
            return _config.UseTimeOut && _config.timingConfig.trialTimeoutTime > 0f;
        }

        protected override float TimeoutDurationInSeconds()
        {
            // Adds the timeout and inter-trial times, both in milliseconds, and converts the sum
            // to seconds: 3000 ms and 500 ms give 3.5 s. If either provider is null, the nullable
            // result is null and the float cast throws InvalidOperationException.
            return (float)(((DirectionTaskTimingConfig)_config.timingConfig).TrialTimeoutTime?.GetTimeOutTime() / 1000f) + (float)(((DirectionTaskTimingConfig)_config.timingConfig).TrialsIntervalMs?.GetInterTrialTime() / 1000f);
        }

        protected override void OnTimeout()
        {
            UnityEngine.Debug.Log("[ListenUpDownTaskTaskResponder] OnTimeout\n");
            GtpHelper.CastToConcreteType<DirectionTaskResponseView>(TaskView).SetTimedOut();
        }
        
    }
}
