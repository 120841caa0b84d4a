/*
 * Responder for the tracking task that always allows a timeout and passes it to the response view
 * as a response. It builds output holding the selected ball index and the response timestamp.
 */
using TaskPattern;
using UnityEngine;

namespace Mot
{
    public class MotResponder : GeneralTaskResponder
    {
        private MotResponderConfig _config => Config as MotResponderConfig;
        
        protected override bool CanTimeout() => true;

        /// <summary>
        /// Falls back to 15 seconds when Config is not a MotResponderConfig.
        /// </summary>
        protected override float TimeoutDurationInSeconds() => _config != null ? _config.timingConfig.trialTimeoutTime : 15;
        
        protected override void OnTimeout()
        {
            (TaskView as MotResponseView)?.HandleTimeout();
        }

        protected override void DoFinishBegin()
        {
            base.DoFinishBegin();
            (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            var responseView = sender as MotResponseView;
            var responseValueSource = sender as IMotResponseValueSource;
            // -1 stands for no selection when the sender cannot report one.
            var selectedFocus = responseValueSource == null ? -1 : responseValueSource.SelectedFocus();
            var output = ConstructBaseOutput<MotResponderOutput>(sender);
            output.selectedFocus = selectedFocus;
            // After a responder timeout -1 replaces the view's timestamp; otherwise the sender
            // must be a MotResponseView to supply ResponseTime.
            output.responseTime = _noResponseTimeout ? -1 : responseView.ResponseTime;
            return output;
        }
    }
}
