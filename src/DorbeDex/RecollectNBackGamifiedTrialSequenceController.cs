using System.Collections.Generic;
using CoreSequence;

namespace DorbeDex
{
    /// <summary>
    /// One gem of the n-back game: the response view puts it in the game ("Gem" shown), and the
    /// trial waits, with no time limit, until the runner collects it or passes it by.
    /// </summary>
    public class RecollectNBackGamifiedTrialSequenceController : GeneralTrialSequenceController
    {
        private GetResponseStep<int> responseStep;

        protected override List<ITrialSequence> BuildSequences()
        {
            responseStep = new GetResponseStep<int>("Response");
            return new List<ITrialSequence>
            {
                new SimpleSequence("gem").AddEventHandler(responseView).AddShow("Gem").AddStep(responseStep).AddHide("Gem")
            };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<int> { Response = responseStep.GetResult() };
        }
    }
}
