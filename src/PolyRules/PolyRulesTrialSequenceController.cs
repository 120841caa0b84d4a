/*
 * Runs one trial as two sequences linked by shared steps. The stimulus sequence shows the stimulus
 * and hides it once its display time passes or a response arrives. The response sequence waits
 * until the stimulus is shown, then shows the responses and collects one. ConstructOutput reads
 * the response from the step built in BuildSequences.
 */
using System.Collections.Generic;
using CoreSequence;
using UnityEngine;

namespace PolyRules {
public class PolyRulesTrialSequenceController : GeneralTrialSequenceController {
    private GetResponseStep<int> getResponseStep;

    private PolyRulesTaskTrialConfig _config => (PolyRulesTaskTrialConfig)trialConfig;

    protected override List<ITrialSequence> BuildSequences() {
        EmptyStep stimShownStep = new EmptyStep();

        // The timeout is converted from seconds to milliseconds and rounded, so 2.5 becomes 2500.
        getResponseStep = new GetResponseStep<int>(
            "Response",
            Mathf.RoundToInt(_config.timingConfig.trialTimeoutTime * 1000f),
            false,
            0,
            false);

        SimpleSequence stimSequence = new SimpleSequence("stim")
            .AddEventHandler(stimulusView)
            .AddShow("Stim", null)
            .AddStep(stimShownStep)
            .AddStep(new WhenAnyStep(new ISequenceStep[] {
                BasicWaitStep.FromSeconds(_config.timingConfig.stimDisplayTime),
                new WaitUntilFinishedStep(getResponseStep, -1)
            }))
            .AddHide("Stim")
            .AddWaitFor(getResponseStep);

        SimpleSequence responseSequence = new SimpleSequence("resp")
            .AddEventHandler(responseView)
            .AddWaitFor(stimShownStep)
            .AddShow("Resp", null)
            .AddStep(getResponseStep);

        return new List<ITrialSequence>() {
            stimSequence,
            responseSequence
        };
    }

    protected override ITrialSequenceOutput ConstructOutput() {
        return new SimpleResponseTrialSequenceOutput<int>() {
            Response = getResponseStep.GetResult()
        };
    }
}
}
