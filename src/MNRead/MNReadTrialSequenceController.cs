/*
 * Defines an MNRead trial as two sequences. The stim sequence shows the sentence, passes a blank
 * step and holds until the response step finishes before hiding it. The response sequence waits
 * for that blank step and then runs the response step. The response step is kept in a field so
 * ConstructOutput can return its result, so BuildSequences must run first.
 */
using System.Collections.Generic;
using CoreSequence;
using CoreSequence.Output;
using CoreTP;
using UnityEngine;

namespace MNRead
{
    public class MNReadTrialSequenceController : GeneralTrialSequenceController
    {

        ShowElementStep showCueStep;
        GetResponseStep<int> responseStep;
        MNReadTaskTrialConfig _config { get { return (MNReadTaskTrialConfig)trialConfig; } }

        protected override List<ITrialSequence> BuildSequences()
        {
            var blankStep = new EmptyStep();
            // A sentence left alone ends the trial as timed out after the trial timeout (seconds;
            // none without a trial config or at 0).
            responseStep = new GetResponseStep<int>("Response",
                Mathf.RoundToInt((_config?.timingConfig?.trialTimeoutTime ?? 0f) * 1000f));
            showCueStep = new ShowElementStep("Stim", stimulusView);

            var stimSequence = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow(showCueStep)
                .AddStep(blankStep);

            stimSequence.AddStep(
                new WaitUntilFinishedStep(
                    responseStep, 
                    -1
                    )
                );
            stimSequence.AddHide("Stim");

            // Sharing blankStep links the two sequences: response collection starts once the stim
            // sequence has shown the sentence and reached the blank step.
            var responseSequence = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(blankStep)
                .AddShow(string.Empty, null)
                .AddStep(responseStep)
                .AddHide(string.Empty);

            var sequences = new List<ITrialSequence>() { stimSequence, responseSequence };
            return sequences;
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<int>() { Response = responseStep.GetResult() };
        }
    }
}
