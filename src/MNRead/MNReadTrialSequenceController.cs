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
        MNReadTaskTrialConfig _config { get { return (MNReadTaskTrialConfig)trialConfig; } }

        protected override List<ITrialSequence> BuildSequences()
        {
            // blankStep is shared by both sequences. The response sequence waits for it, so the
            // response view appears only after the stimulus is shown.
            var blankStep = new EmptyStep();
            showCueStep = new ShowElementStep("Stim", stimulusView);

            var stimSequence = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddEventHandler(responseView)
                .AddShow(showCueStep)
                .AddStep(blankStep);

            // The stimulus stays shown until the response step finishes.
            stimSequence.AddStep(
                new WaitUntilFinishedStep(
                    new GetResponseStep<int>("Response"), 
                    -1
                    )
                );
            // Hidden by the same "Stim" key it was shown under.
            stimSequence.AddHide("Stim");

            var responseSequence = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(blankStep)
                .AddShow(string.Empty, null)
                .AddHide(string.Empty);

            var sequences = new List<ITrialSequence>() { stimSequence, responseSequence };
            return sequences;
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return base.ConstructOutput();
        }
    }
}
