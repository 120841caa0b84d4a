/*
 * Defines the MatchToSample trial and its config, and the controller that turns the timing config
 * into two sequences. One sequence covers the ITI and the stimulus, the other the response
 * choices. They are tied together by shared steps: the response sequence waits on a stimulus step,
 * and the stimulus sequence waits on the response step.
 */
using System.Collections.Generic;
using CoreSequence;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace MatchToSample {
    public class MatchToSampleTaskTrial : CoreTaskTrial {
    }

    /// <summary>
    /// Exposes the expected answer as a string through ISingleCorrectResponseProvider, the same
    /// type as the response the sequence controller returns.
    /// </summary>
    public class MatchToSampleTaskTrialConfig : GeneralTaskTrialConfig, ISingleCorrectResponseProvider<string> {
        public MatchToSampleItemConfig itemConfig;
        public MatchToSampleTimingConfig timingConfig;
        public string CorrectResponse { get; set; }
        public bool CorrectTimeOut { get; set; }
        public bool disableResponseDuringStim;
    }

    /// <summary>
    /// ITI, then the stimulus for stimDisplayTime (cut short by the answer unless the duration is
    /// fixed); the choices show with the stimulus, or after it when responses are disabled
    /// during the stimulus, plus the response delay.
    /// </summary>
    public class MatchToSampleTrialSequenceController : GeneralTrialSequenceController {
        /// <summary>
        /// Kept as a field so ConstructOutput can read its result after the sequences have run;
        /// BuildSequences has to run first, or this is null.
        /// </summary>
        private GetResponseStep<string> responseStep;

        private MatchToSampleTaskTrialConfig _config => (MatchToSampleTaskTrialConfig) trialConfig;

        protected override List<ITrialSequence> BuildSequences() {
            MatchToSampleTimingConfig timing = _config.timingConfig;
            var showStimStep = new ShowElementStep("Stim");
            var stimDone = new EmptyStep();
            // Seconds become milliseconds; zero or less means no timeout.
            responseStep = new GetResponseStep<string>("Response",
                timing.responseTimeOutTime > 0 ? Mathf.RoundToInt(timing.responseTimeOutTime * 1000) : -1);

            var stimSeq = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("ITI")
                .AddWaitSeconds(timing.itiDuration)
                .AddHide("ITI")
                .AddShow(showStimStep);
            // With a fixed duration or responses disabled, the stimulus stays up for the whole
            // stimDisplayTime; otherwise it hides at whichever comes first, the time running out
            // or the response step finishing.
            if (timing.fixedStimDuration || _config.disableResponseDuringStim) {
                stimSeq.AddWaitSeconds(timing.stimDisplayTime);
            } else {
                stimSeq.AddStep(new WhenAnyStep(
                    BasicWaitStep.FromSeconds(timing.stimDisplayTime),
                    new WaitUntilFinishedStep(responseStep)));
            }
            // stimDone marks the moment the stimulus is hidden, and the final wait keeps the
            // stimulus sequence open until the response step is done.
            stimSeq.AddHide("Stim")
                .AddStep(stimDone)
                .AddWaitFor(responseStep);

            var responseSeq = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(_config.disableResponseDuringStim ? (ISequenceStep) stimDone : showStimStep);
            if (timing.delayDuration > 0) {
                responseSeq.AddWaitSeconds(timing.delayDuration);
            }
            responseSeq.AddShow("Resp")
                .AddStep(responseStep)
                .AddHide("Resp");

            return new List<ITrialSequence>() { stimSeq, responseSeq };
        }

        protected override ITrialSequenceOutput ConstructOutput() {
            return new SimpleResponseTrialSequenceOutput<string>() {
                Response = responseStep.GetResult()
            };
        }
    }

    public class MatchToSampleTaskControllerViewElements : CoreTaskControllerViewElements {
        [SerializeField] public MatchToSampleDatasetSourceCollectionAsset datasetSourceCollectionAsset;
    }
}
