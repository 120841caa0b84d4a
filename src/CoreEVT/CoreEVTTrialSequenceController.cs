using System.Collections.Generic;
using CoreSequence;
using UnityEngine;

namespace CoreEVT
{
    /// <summary>
    /// One CoreEVT trial: the ITI, then the stimulus clip plays in the response view; the buttons
    /// come after the clip when responses are held during the stimulus, and after the response
    /// delay; then the answer is awaited (up to the response timeout unless unlimited).
    /// </summary>
    public class CoreEVTTrialSequenceController : GeneralTrialSequenceController
    {
        private GetResponseStep<string> getResponseStep;
        private CoreEVTTaskTrialConfig _config => (CoreEVTTaskTrialConfig)trialConfig;

        protected override List<ITrialSequence> BuildSequences()
        {
            CoreEVTTimingConfig timing = _config.timingConfig;
            // Seconds become milliseconds; -1 waits without limit.
            int timeOutMS = !_config.unlimitedResponseTime && timing.responseTimeOutTime > 0
                ? Mathf.RoundToInt(timing.responseTimeOutTime * 1000)
                : -1;
            getResponseStep = new GetResponseStep<string>("Response", timeOutMS);

            var trialSequence = new SimpleSequence("trial")
                .AddEventHandler(responseView)
                .AddWaitSeconds(timing.itiDuration)
                .AddStep(new GeneralSequenceStep(PlayStimulus));
            if (_config.disableResponseDuringStim)
            {
                trialSequence.AddWaitSeconds(_config.itemConfig.trialConfig.stimulus.audioDuration);
            }
            if (timing.responseDelayDuration > 0)
            {
                trialSequence.AddWaitSeconds(timing.responseDelayDuration);
            }
            trialSequence
                .AddShow("Resp")
                .AddStep(getResponseStep)
                .AddHide("Resp");

            return new List<ITrialSequence>() { trialSequence };
        }

        private void PlayStimulus()
        {
            (responseView as CoreEVTResponseView)?.PlayStimulus(_config.itemConfig.trialConfig.stimulus.audioClip);
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<string>()
            {
                Response = getResponseStep.GetResult()
            };
        }
    }
}
