/*
 * Builds a scored trial as two sequences that run side by side. The stimulus sequence plays the
 * ITI, starts the noise and the stimulus, adds the word after a delay and then the image, and only
 * then releases a shared marker step. The response sequence waits on that marker before showing
 * the response controls and collecting an answer. Both use one response step, whose result
 * ConstructOutput reads after the trial.
 */
using System.Collections.Generic;
using CoreSequence;
using UnityEngine;

namespace Chegss {
    public class ChegssTrialSequenceController: GeneralTrialSequenceController {
        private GetResponseStep<string> getResponseStep;

        private ChegssTaskTrialConfig _config => (ChegssTaskTrialConfig) trialConfig;

        protected override List<ITrialSequence> BuildSequences() {
            var isITIDone = new EmptyStep();
            // The timeout comes from the item's timing config in seconds and is passed in
            // milliseconds: 8 s becomes 8000, and zero or less gives -1.
            getResponseStep = new GetResponseStep<string>("Response",
                                                          _config.itemConfig.timingConfig.responseTimeOutTime > 0
                                                              ? Mathf.RoundToInt((_config.itemConfig.timingConfig
                                                                                     .responseTimeOutTime) *
                                                                                 1000)
                                                              : -1);

            // Stimulus Sequence
            var stimSequence = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("ITI")
                .AddWaitSeconds(_config.timingConfig.itiDuration)
                .AddHide("ITI")
                .AddShow("Noise")
                .AddShow("Stim")
                .AddWaitSeconds(_config.timingConfig.stimDelayDuration)
                .AddShow("Word")
                .AddWaitSeconds(_config.itemConfig.trialConfig.stimulus.duration);
            // The image is shown only after the word has played for its full duration.
            stimSequence.AddShow("Image");


            // After the marker, the stimulus waits another stimulus duration or until the response
            // finishes, whichever comes first.
            stimSequence.AddStep(isITIDone)
                .AddStep(new WhenAnyStep(BasicWaitStep.FromSeconds(_config.itemConfig.trialConfig.stimulus.duration),
                                         new WaitUntilFinishedStep(getResponseStep, -1)));

            // Stimulus, noise and word stay up until the response step ends.
            stimSequence.AddWaitFor(getResponseStep)
                .AddHide("Stim")
                .AddHide("Noise")
                .AddHide("Word");

            // Response Sequence
            var responseSequence = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(isITIDone)
                .AddShow("Resp")
                .AddStep(getResponseStep)
                .AddHide("Resp");

            return new List<ITrialSequence>() {
                stimSequence,
                responseSequence
            };
        }

        protected override ITrialSequenceOutput ConstructOutput() {
            return new SimpleResponseTrialSequenceOutput<string>() {
                Response = getResponseStep.GetResult()
            };
        }
    }
}
