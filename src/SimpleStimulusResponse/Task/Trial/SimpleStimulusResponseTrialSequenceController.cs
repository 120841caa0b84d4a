/*
 * Builds the step sequences for one trial and packages its response. The stimulus sequence shows
 * the stimulus, signals entry, waits for the response step, then hides and signals exit. The
 * response sequence waits for that entry signal and responseDelay, shows the response view, runs
 * getResponseStep, then hides and signals done. The end sequence finishes only after both signals.
 * When timeouts are enabled, a fourth sequence raises TimeOut on the response view.
 * ConstructOutput reads getResponseStep, so BuildSequences must run first.
 */
using System;
using System.Collections.Generic;
using CoreSequence;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using UnityEngine;
using Random = System.Random;


namespace SimpleStimulusResponse.Task.Trial
{
    
    public class SimpleStimulusResponseTrialSequenceOutput : GeneralTrialSequenceOutput
    {
        /// <summary>
        /// The result pairs the chosen cell index with the response string.
        /// </summary>
        public ResponseStepResult<(int cellIndex, string response)> Response;
    }

    public class SimpleStimulusResponseTrialSequenceController : GeneralTrialSequenceController
    {
        private SimpleStimulusResponseTrialConfig _config => (SimpleStimulusResponseTrialConfig) trialConfig;
        private GetResponseStep<(int cellIndex, string response)> getResponseStep;

        protected override List<ITrialSequence> BuildSequences()
        {

            // Empty steps act as signals between sequences, since another sequence can wait for
            // them.
            var stimulusEntryIsDone = new EmptyStep();
            var stimulusExitIsDone = new EmptyStep();
            var responseIsDone = new EmptyStep();
            
            getResponseStep = new GetResponseStep<(int, string)>("Response");
            
            var stimulusSequence = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("Stim")
                .AddStep(stimulusEntryIsDone)                       
                .AddWaitFor(getResponseStep)                        
                .AddHide("Stim")
                .AddStep(stimulusExitIsDone);                       
            
            var setReadyForResponseSequence = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(stimulusEntryIsDone)
                .AddWaitSeconds(_config.timingConfig.responseDelay)       
                .AddShow("Resp")
                .AddStep(getResponseStep)                           
                .AddHide("Resp")
                .AddStep(responseIsDone);

            var endSequence = new SimpleSequence("endWhenDone")
                .AddWaitFor(stimulusExitIsDone)
                .AddWaitFor(responseIsDone)
                .AddEnd();

            var sequences = new List<ITrialSequence>
            {
                  stimulusSequence
                , setReadyForResponseSequence
                , endSequence
            };

            if (_config.timingConfig.canTrialTimeout)
            {
                // The timeout sequence starts with the others, so responseDelay is subtracted. A
                // timeout of 5 and a delay of 1 fires TimeOut after 4 seconds; a delay longer than
                // the timeout is clamped to 0.
                var timeOutTime = Mathf.Max(0, _config.timingConfig.trialTimeoutTime - _config.timingConfig.responseDelay);
                var timeoutSequence = new SimpleSequence("timeout")
                    .AddEventHandler(responseView)
                    .AddWaitSeconds(timeOutTime)
                    .AddEvent("TimeOut");
                sequences.Add(timeoutSequence);
            }

            return sequences;
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            var resultResponseView = responseView as SimpleStimulusResponseTaskResponseView;

            // getResponseStep is assigned in BuildSequences; calling this first fails on a null
            // step.
            var output = new SimpleStimulusResponseTrialSequenceOutput()
            {
                Response = getResponseStep.GetResult(),
            };
            return output;
        }
        
    }
}
