/*
 * Builds the two linked sequences of one GoNoGo trial and packages their result. The stimulus
 * sequence shows Stim, passes endStep, waits for the response step, hides Stim and waits again.
 * The response sequence waits for endStep before showing Resp and running the response step, so
 * the response view opens only after the stimulus is shown. ConstructOutput then reads both
 * responses from the response view and the timing from the response step.
 */
using System.Collections.Generic;
using CoreSequence;

namespace GoNoGo
{
    public class GoNoGoTrialSequenceController : GeneralTrialSequenceController
    {
        /// <summary>
        /// Set in BuildSequences and read in ConstructOutput, so the sequences must be built before
        /// the output is constructed.
        /// </summary>
        private GetResponseStep<int> getResponseStep;

        protected override List<ITrialSequence> BuildSequences()
        {
            var endStep = new EmptyStep();

            getResponseStep = new GetResponseStep<int>(
                ID: "Response", -1, false, 0, false);
            
            SimpleSequence stimulusPresentationSequence = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("Stim")
                .AddStep(endStep)
                .AddWaitFor(getResponseStep)
                .AddHide("Stim")
                .AddWaitFor(getResponseStep);
            
            SimpleSequence responsePresentationSequence = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(endStep)
                .AddShow("Resp")
                .AddStep(getResponseStep);

            return new List<ITrialSequence>
            {
                stimulusPresentationSequence,
                responsePresentationSequence
            };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            // responseView must implement IGoNoGoResponseSource, or this cast throws
            // InvalidCastException.
            GoNoGoCollectibleResponse collectibleResponse = ((IGoNoGoResponseSource)responseView).GetCollectibleResponse();
            GoNoGoNavResponse navResponse = ((IGoNoGoResponseSource)responseView).GetNavResponse();

            // Update the information about that task's results
            var result = getResponseStep.GetResult();
            return new GoNoGoTrialSequenceOutput
            {
                CollectibleResponse = collectibleResponse,
                NavResponse = navResponse,
                StartTime = result.StartTime,
                ResponseTime = result.ResponseTime
            };
        }
    }
}
