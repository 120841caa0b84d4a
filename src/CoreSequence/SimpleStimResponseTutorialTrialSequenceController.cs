/*
 * Builds a tutorial trial as a fixed set of named sequences that the queue-driven base controller
 * runs on request. The sequences show and hide the ITI and the stimulus, and show the response
 * buttons while a GetResponseStep waits. Other sequences force that step's result to the
 * configured correct or incorrect answer before hiding the buttons. The output is read from that
 * same step, so BuildSequences must run before ConstructOutput.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CoreSequence
{
    /// <summary>
    /// Trial configs implement this to give the expected answer: either a value or that a timeout
    /// is correct.
    /// </summary>
    public interface ISingleCorrectResponseProvider<T>
    {
        public T CorrectResponse { get; }
        public bool CorrectTimeOut { get; }
    }
    
    public class SimpleStimResponseTutorialTrialSequenceController<T> : GeneralTutorialSequenceController
    {
        private GetResponseStep<T> getResponseStep;

        public SimpleStimResponseTutorialTrialSequenceController(Guid contextId) : base(contextId)
        {
        }
        
        protected override List<ITrialSequence> BuildSequences()
        {
            T correctResponse = default;
            bool correctTimeOut = false;
            // Without a provider, the correct answer falls back to the default value with no
            // timeout, and a warning is logged.
            if (this.trialConfig is ISingleCorrectResponseProvider<T> correctResponseProvider)
            {
                correctResponse = correctResponseProvider.CorrectResponse;
                correctTimeOut = correctResponseProvider.CorrectTimeOut;
            } else
            {
                Debug.LogWarning($"{trialConfig.GetType()} should implement {nameof(ISingleCorrectResponseProvider<T>)} to provide correct responses for tutorials!");
            }
            // Blocking responses makes the envelope drop real answers. The step therefore waits
            // with no timeout until a sequence below calls OverrideResult, whose forced write ends
            // the wait.
            getResponseStep = new GetResponseStep<T>("Response", blockResponses: true);
            
            var showITI = new SimpleSequence("showITI")
                .AddEventHandler(stimulusView)
                .AddShow("ITI");
            var hideITI = new SimpleSequence("hideITI")
                .AddEventHandler(stimulusView)
                .AddHide("ITI");
            var showStim = new SimpleSequence("showStim")
                .AddEventHandler(stimulusView)
                .AddShow("Stim");
            var hideStim = new SimpleSequence("hideStim")
                .AddEventHandler(stimulusView)
                .AddHide("Stim");

            var showResponseButtons = new SimpleSequence("showResponseButtons")
                .AddEventHandler(responseView)
                .AddShow()
                .AddStep(getResponseStep);
            // Hiding the buttons also records the correct answer, the same as submitCorrect.
            var hideResponseButtons = new SimpleSequence("hideResponseButtons")
                .AddEventHandler(responseView)
                .AddStep(new GeneralSequenceStep(()=> getResponseStep.OverrideResult(correctTimeOut, correctResponse)))
                .AddHide();
            
            var submitCorrect = new SimpleSequence("submitCorrect")
                .AddEventHandler(responseView)
                .AddStep(new GeneralSequenceStep(()=> getResponseStep.OverrideResult(correctTimeOut, correctResponse)))
                .AddHide();

            // Flips the timeout outcome. If the correct answer is a value, a timeout is recorded;
            // if a timeout is correct, a non-timeout with the default value is recorded.
            var submitIncorrect = new SimpleSequence("submitIncorrect")
                .AddEventHandler(responseView)
                .AddStep(new GeneralSequenceStep(()=> getResponseStep.OverrideResult(!correctTimeOut)))
                .AddHide();

            // Its EndStep sets EndStepEncountered, which ends the base controller's polling loop.
            var endTrial = new SimpleSequence("endTrial").AddEnd();
            // Carries an Immediately abort request with this reason.
            var endTask = new SimpleSequence("endTask").AddAbort("Tutorial ended.");
            return new List<ITrialSequence>()
            {
                showITI,
                hideITI,
                
                showStim,
                hideStim,
                
                showResponseButtons,
                hideResponseButtons,
                
                submitCorrect,
                submitIncorrect,
                
                endTrial,
                endTask
            };
        }

        /// <summary>
        /// Reports whatever the response step last holds, whether a real response or a forced
        /// override.
        /// </summary>
        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<T>()
            {
                Response = getResponseStep.GetResult()
            };
        }
    }
}
