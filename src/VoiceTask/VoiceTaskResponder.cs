/*
 * Runs the timing and output of the response phase. A timeout is armed only when UseTimeOut is set
 * and trialTimeoutTime is positive. Its length covers the inter-trial wait and the stimulus that
 * the response view sits through before showing buttons. On expiry the view is marked timed out.
 * The output copies the view's presentation and response epochs and treats a missing tap as a
 * timeout.
 */
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;
using Stimuli;
using TaskPattern;
using UnityEngine.UI;
using RALNOFEN.Audio;
using Stimuli.BKBSentences;

namespace VoiceTask
{
    public class VoiceTaskResponder : GeneralTaskResponder
    {
        private VoiceTaskResponderConfig _config => Config as VoiceTaskResponderConfig;

        protected override bool CanTimeout()
        {
            return _config.UseTimeOut && _config.timingConfig.trialTimeoutTime > 0;
        }

        protected override float TimeoutDurationInSeconds()
        {
            var config = (VoiceTaskTimingConfig)_config.timingConfig;
            var stimulusView = GtpHelper.CastToConcreteType<VoiceTaskResponseView>(TaskView);

            // Millisecond settings are divided by 1000, and the stimulus duration is already in
            // seconds. For example, a 5000 timeout, a 1000 interval and a 2.5 stimulus give 5 + 1
            // + 2.5 = 8.5 seconds.
            return (float)(config.TrialTimeoutTime?.GetTimeOutTime() / 1000) + (float)(config.TrialsIntervalMs?.GetInterTrialTime() / 1000) + (float)stimulusView.GetStimuliDuration();
        }

        protected override void OnTimeout()
        {
            Debug.Log("[VoiceTaskResponder] OnTimeout\n");
            var view = GtpHelper.CastToConcreteType<VoiceTaskResponseView>(TaskView);
            view.SetTimedOut();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            if (sender is VoiceTaskResponseView view)
            {
                var responseTime = view.ResponseTime;

                var output = (GeneralTaskResponderOutput)base.ConstructOutput(sender);
                output.startTimeEpoch = view.TimeOfPresentation;
                output.responseTimeEpoch = responseTime;
                // ResponseTime is reset to -1 in the view's DoPresent and only becomes an epoch
                // when a button is tapped, so a negative value means no tap.
                output.timedOut = responseTime < 0;

                return output;
            }
            return (GeneralTaskResponderOutput)base.ConstructOutput(sender);
        }
    }

    public class VoiceTaskResponderConfig :  GeneralTaskResponderConfig
    {
        public bool UseTimeOut { get; set; }
    }
}
