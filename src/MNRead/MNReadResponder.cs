/*
 * Manages the responder for reading trials. It can always time out. The timeout length comes from
 * the config's trialTimeoutTime, or is 15 seconds when Config is not an MNReadResponderConfig.
 * When the response view taps A, the output is built from the base timing fields, the view's
 * recorded tap time and the timeout flag.
 */
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadResponder : GeneralTaskResponder
    {
        /// <summary>
        /// This is null whenever Config is some other type, and TimeoutDurationInSeconds checks for
        /// that.
        /// </summary>
        private MNReadResponderConfig _config => Config as MNReadResponderConfig;
        protected override bool CanTimeout()
        {
            return true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            return _config != null ? _config.timingConfig.trialTimeoutTime : 15f;
        }

        protected override void OnTimeout()
        {
            
        }

        protected override void DoFinishBegin()
        {
            // The base finishing step runs first. Then the view is told that startup has finished,
            // but only if it is a GeneralTaskResponseView. Any other view type is skipped by the
            // null-conditional call.
            base.DoFinishBegin();
            (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // The sender is expected to be the response view; its ResponseTime is the epoch time
            // stored when button A was tapped.
            MNReadResponseView view = sender as MNReadResponseView;

            return new MNReadResponderOutput()
            {
                startTime = _startTime,
                elapsedTime = _elapsedTime,
                responseTimeEpoch = view.ResponseTime,
                timedOut = _noResponseTimeout
            };
        }


    }
}
