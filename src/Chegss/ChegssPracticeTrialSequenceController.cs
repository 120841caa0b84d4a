/*
 * Builds a practice trial as two sequences that run side by side and share a response step and a
 * marker step. The stimulus sequence shows the ITI and then the stimulus, and it reaches the
 * marker only after the stimulus time plus the delay. The response sequence waits on that marker,
 * then shows the response controls and collects an answer with no time limit. ConstructOutput
 * reads that answer, so it depends on BuildSequences having run.
 */
using System.Collections.Generic;
using UnityEngine;
using CoreSequence;

namespace Chegss {
    public class ChegssPracticeTrialSequenceController: GeneralTrialSequenceController {
        private GetResponseStep<string> getResponseStep;

        private ChegssTaskTrialConfig _config => (ChegssTaskTrialConfig) trialConfig;

        protected override List<ITrialSequence> BuildSequences() {
            var isITIDone = new EmptyStep();
            getResponseStep = new GetResponseStep<string>("Response", -1);

            // Stimulus Sequence
            var stimSequence = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("ITI")
                .AddWaitSeconds(_config.timingConfig.itiDuration)
                .AddHide("ITI")
                .AddShow("Stim")
                .AddWaitSeconds(_config.itemConfig.trialConfig.stimulus.duration +
                                _config.timingConfig.stimDelayDuration);

            // After the marker, the stimulus stays up for another stimulus duration unless the
            // response finishes first; it is then hidden and the sequence waits for the response
            // to end.
            stimSequence.AddStep(isITIDone)
                .AddStep(new WhenAnyStep(BasicWaitStep.FromSeconds(_config.itemConfig.trialConfig.stimulus.duration),
                                         new WaitUntilFinishedStep(getResponseStep, -1)));
            stimSequence.AddHide("Stim").AddWaitFor(getResponseStep);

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
