using System.Collections.Generic;
using CoreSequence;
using UnityEngine;

namespace NewMuriStarter {
/// <summary>
/// One starter trial as two sequences: the stimulus sequence waits the ITI, shows the stimulus and
/// hides it after its display time (or at the answer, unless the duration is fixed); the response
/// sequence shows the choices with the stimulus and waits for a button until the response timeout.
/// </summary>
public class MuriStarterTrialSequenceController : GeneralTrialSequenceController {
    private GetResponseStep<int> responseStep;

    private MuriStarterTaskTrialConfig _config => trialConfig as MuriStarterTaskTrialConfig;

    protected override List<ITrialSequence> BuildSequences() {
        var showStimStep = new ShowElementStep("Stim");
        // The timeout is in milliseconds: 8 s becomes 8000.
        responseStep = new GetResponseStep<int>("Response", Mathf.RoundToInt(_config.responseTimeOutTime * 1000f));

        var stimSeq = new SimpleSequence("stim")
            .AddEventHandler(stimulusView)
            .AddShow("ITI")
            .AddWaitSeconds(_config.TimingConfig.itiDuration)
            .AddHide("ITI")
            .AddShow(showStimStep);

        if (_config.TimingConfig.fixedStimDuration) {
            stimSeq.AddWaitSeconds(_config.stimDisplayTime);
        } else {
            stimSeq.AddStep(new WhenAnyStep(
                BasicWaitStep.FromSeconds(_config.stimDisplayTime),
                new WaitUntilFinishedStep(responseStep)));
        }
        stimSeq.AddHide("Stim")
            .AddWaitFor(responseStep);

        var responseSeq = new SimpleSequence("resp")
            .AddEventHandler(responseView)
            .AddWaitFor(showStimStep)
            .AddShow("Response")
            .AddStep(responseStep)
            .AddHide("Response");

        return new List<ITrialSequence>() { stimSeq, responseSeq };
    }

    protected override ITrialSequenceOutput ConstructOutput() {
        return new SimpleResponseTrialSequenceOutput<int>() {
            Response = responseStep.GetResult()
        };
    }
}
}
