using System.Collections.Generic;
using CoreSequence;
using UnityEngine;

namespace CoreGilt {
    /// <summary>
    /// One CoreGilt trial: the ITI, then the fragmented letter with the answer buttons. The letter
    /// stays for stimDisplayTime (when the duration is not fixed, the answer takes it off sooner;
    /// when unlimited, it stays until the answer); the answer is awaited up to the response
    /// timeout unless that is unlimited.
    /// </summary>
    public class CoreGiltTrialSequenceController : GeneralTrialSequenceController {
        private GetResponseStep<string> responseStep;
        private CoreGiltTaskTrialConfig _config => (CoreGiltTaskTrialConfig)trialConfig;

        protected override List<ITrialSequence> BuildSequences() {
            CoreGiltTimingConfig timing = _config.timingConfig;
            // Seconds become milliseconds; -1 waits without limit.
            int timeOutMS = !timing.unlimitedResponseDuration && timing.responseTimeOutTime > 0
                ? Mathf.RoundToInt(timing.responseTimeOutTime * 1000)
                : -1;
            responseStep = new GetResponseStep<string>("Response", timeOutMS);
            var showStimStep = new ShowElementStep("Stim");

            var stimSeq = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("ITI")
                .AddWaitSeconds(timing.itiDuration)
                .AddHide("ITI")
                .AddShow(showStimStep);
            if (timing.unlimitedStimDuration) {
                stimSeq.AddWaitFor(responseStep);
            }
            else if (timing.fixedStimDuration) {
                stimSeq.AddWaitSeconds(timing.stimDisplayTime);
            }
            else {
                stimSeq.AddStep(new WhenAnyStep(
                    BasicWaitStep.FromSeconds(timing.stimDisplayTime),
                    new WaitUntilFinishedStep(responseStep)));
            }
            stimSeq.AddHide("Stim")
                .AddWaitFor(responseStep);

            var responseSeq = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(showStimStep)
                .AddShow("Resp")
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
}
