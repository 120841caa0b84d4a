/*
 * Builds the tutorial trial's step sequences the same way as the regular trial controller. The
 * stimulus and response sequences coordinate through shared empty-step signals, and an end
 * sequence waits on both. It adds an endTask sequence that aborts with "Tutorial ended.", and an
 * optional timeout sequence raises TimeOut on the response view. ConstructOutput wraps
 * getResponseStep's result, so BuildSequences must run before it. The constructor only forwards
 * the context id to the base controller.
 */
using System;
using System.Collections.Generic;

using TaskPattern;
using CoreSequence;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using UnityEngine;
using Random = System.Random;


namespace SimpleStimulusResponse.Task.Trial
{
    
    public class SimpleStimulusResponseTutorialTrialSequenceController<T> : GeneralTutorialSequenceController
    {
        private GetResponseStep<(int cellIndex, string response)> getResponseStep;

        public SimpleStimulusResponseTutorialTrialSequenceController(Guid contextId) : base(contextId) { }

        private SimpleStimulusResponseTrialConfig _config => (SimpleStimulusResponseTrialConfig)trialConfig;

        protected override List<ITrialSequence> BuildSequences()
        {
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

            // This sequence ends once the stimulus and response signals are done.
            var endSequence = new SimpleSequence("endWhenDone")
                .AddWaitFor(stimulusExitIsDone)
                .AddWaitFor(responseIsDone)
                .AddEnd();

            // Unlike endSequence, this sequence has no wait before its abort.
            var endTask = new SimpleSequence("endTask")
                .AddAbort("Tutorial ended.");

            var sequences = new List<ITrialSequence>
            {
                 stimulusSequence
                , setReadyForResponseSequence
                , endSequence
                , endTask
            };

            if (_config.timingConfig.canTrialTimeout)
            {
                // With a trial timeout of 3 and a responseDelay of 1, TimeOut fires 2 seconds
                // after the sequences start; any negative result becomes 0.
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

            // Same output type as the regular controller, so consumers read tutorial and regular
            // responses alike.
            var output = new SimpleStimulusResponseTrialSequenceOutput()
            {
                 Response = getResponseStep.GetResult(),
            };
            return output;
        }

    }
}
