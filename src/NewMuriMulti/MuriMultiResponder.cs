/*
 * Collects one trial's response into a MuriMultiResponderOutput. The timing and choice values are
 * read from the response view that sends the output request, through IMuriMultiResponderSource.
 * CanTimeout returns false, and the timeout duration comes from the responder config's
 * timingConfig, falling back to 15 seconds. After the base startup finishes, it tells the response
 * view so that the view can react.
 */
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiResponder : GeneralTaskResponder
    {
        private MuriMultiResponderConfig _config => Config as MuriMultiResponderConfig;

        protected override bool CanTimeout() {
            return false;
        }

        protected override float TimeoutDurationInSeconds()
        {
            // With no MuriMultiResponderConfig, the duration falls back to 15 seconds.
            if (_config == null)
            {
                return 15.0f;
            }

            Debug.Log($"NewMuriMultiResponder - TimeoutDurationInSeconds - {_config.timingConfig.trialTimeoutTime}");

            return _config.timingConfig.trialTimeoutTime;
        }

        protected override void DoFinishBegin()
        {
            // The base startup runs first, and then the view is notified; the null-conditional
            // call skips views that are not GeneralTaskResponseView.
            base.DoFinishBegin();
            (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // The sender must implement IMuriMultiResponderSource and be a
            // GeneralTaskResponseView, because both casts are dereferenced below.
            var muristihlView = sender as IMuriMultiResponderSource;
            return new MuriMultiResponderOutput
            {
                startTime = _startTime,
                responseTime = _noResponseTimeout ? -1 : muristihlView.GetResponseTime(),
                responseStartTime = muristihlView.GetResponseStartTime(),
                firstResponse = muristihlView.GetFirstResponse(),
                firstResponseTime = muristihlView.GetFirstResponseTime(),
                probeResponseStartTime = muristihlView.GetProbeResponseStartTime(),
                elapsedTime = _elapsedTime,
                timedOut = _noResponseTimeout,
                selectedInt = _noResponseTimeout ? -1 : (sender as GeneralTaskResponseView).SelectedIntValue(),
            };
        }
    }
}
