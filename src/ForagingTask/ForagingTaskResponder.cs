/*
 * Responder for foraging trials. CanTimeout is false, the timeout length comes from the timing
 * config with 15 seconds as fallback, and OnTimeout marks the response view as timed out.
 */
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskResponder : GeneralTaskResponder
    {
        private ForagingTaskResponderConfig _config => Config as ForagingTaskResponderConfig;
        protected override bool CanTimeout() => false;
        protected override float TimeoutDurationInSeconds() => _config?.timingConfig.trialTimeoutTime ?? 15f;
        protected override void OnTimeout()
        {
            Debug.Log($"[ListenUpDownTaskTaskResponder] OnTimeout\n");
            TaskView.CastToConcreteType<ForagingTaskResponseView>().SetTimedOut();
        }
    }
}
