/*
 * Builds a tutorial trial from five sequences. Unlike the scored controllers, there is no ITI and
 * the response controls do not wait for the stimulus. One sequence shows the stimulus, one the
 * image, one the response controls while it collects an answer, one the tutorial stop view, and
 * one ends the trial. The answer has no time limit, and its step is created with
 * waitForTTSInProgress set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoreSequence;

namespace Chegss {
    public class ChegssTutorialTrialSequenceController: GeneralTutorialSequenceController {
        private GetResponseStep<string> getResponseStep;

        private ChegssTaskTrialConfig _config => (ChegssTaskTrialConfig) trialConfig;

        public ChegssTutorialTrialSequenceController(Guid contextId): base(contextId) {
        }

        protected override List<ITrialSequence> BuildSequences() {
            var isITIDone = new EmptyStep();
            getResponseStep = new GetResponseStep<string>("Response", -1, waitForTTSInProgress: true);

            var stimSequence = new SimpleSequence("showStim").AddEventHandler(stimulusView).AddShow("Stim");
            // The stimulus time plus the delay passes before the later wait on either the stimulus
            // or the response.
            stimSequence.AddWaitSeconds(_config.itemConfig.trialConfig.stimulus.duration + _config.timingConfig.stimDelayDuration);

            stimSequence.AddStep(isITIDone)
                .AddStep(new WhenAnyStep(BasicWaitStep.FromSeconds(_config.itemConfig.trialConfig.stimulus.duration), new WaitUntilFinishedStep(getResponseStep, -1)));

            // Hides the stimulus, then keeps this sequence open until the response ends.
            stimSequence.AddHide("Stim").AddWaitFor(getResponseStep);

            var stimEndSequence = new SimpleSequence("hideStim").AddEventHandler(stimulusView).AddShow("TutorialStop");

            // Response Sequence
            var responseSequence = new SimpleSequence("showResponseButtons").AddEventHandler(responseView).AddShow("Resp").AddStep(getResponseStep).AddHide("Resp");

            var endSequence = new SimpleSequence("endTrial").AddStep(new EndStep());

            var idhImageSequence = new SimpleSequence("showImage")
                .AddEventHandler(stimulusView)
                .AddShow("ShowImage");

            return new List<ITrialSequence>() {
                stimSequence,
                idhImageSequence,
                responseSequence,
                stimEndSequence,
                endSequence
            };
        }

        protected override ITrialSequenceOutput ConstructOutput() {
            return new SimpleResponseTrialSequenceOutput<string>() {
                Response = getResponseStep.GetResult()
            };
        }
    }
}
