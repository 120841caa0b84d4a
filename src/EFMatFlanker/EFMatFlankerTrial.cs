/*
 * Defines the flanker trial config and the controller that runs one trial as two sequences sharing
 * a response step. The stimulus sequence shows the stimulus, runs an empty marker step, then hides
 * the stimulus when a response arrives or after stimDisplayTime seconds. The response sequence
 * waits for that marker before showing the response view and collecting the response.
 * ConstructOutput reads the same step, so BuildSequences must have run first.
 */
using System.Collections.Generic;
using CoreSequence;
using TaskPattern;
using UnityEngine;
using TDK;

namespace EFMatFlanker
{
    [CreateAssetMenu(fileName = "EFMatFlankerTrial", menuName = "TDK/EFMat/EFMatFlanker/EFMatFlankerTrial", order = 1)]
    public class EFMatFlankerTrialConfig:GeneralTaskTrialConfig
    {
        /// <summary>
        /// Supplies responseTime and stimDisplayTime to the sequence controller.
        /// </summary>
        [Save][Show] public EFMatFlankerTimingConfig timingConfig;
    }

    public class EFMatFlankerTrialSequenceController : GeneralTrialSequenceController
    {
        /// <summary>
        /// Shared by both sequences and by ConstructOutput, so it is created in BuildSequences and
        /// read after the trial.
        /// </summary>
        private GetResponseStep<int> getResponseStep;
        private EFMatFlankerTrialConfig _config =>  (EFMatFlankerTrialConfig)trialConfig;
        protected override List<ITrialSequence> BuildSequences() {
            var postStimDelayStep = new EmptyStep();
            // responseTime is in seconds and the step takes milliseconds: 0.75 s becomes 750.
            getResponseStep = new GetResponseStep<int>("Response", Mathf.RoundToInt(_config.timingConfig.responseTime*1000),false);
            // Waiting on getResponseStep with a timeout lets the stimulus hide on whichever comes
            // first, the response or stimDisplayTime.
            var stimSequence = new SimpleSequence("stim")
                .AddEventHandler(this.stimulusView)
                .AddShow("stim")
                .AddStep(postStimDelayStep)
                .AddWaitForWithTimeOutSeconds(getResponseStep, _config.timingConfig.stimDisplayTime)
                .AddHide("stim");
            
            // The response view stays hidden until postStimDelayStep finishes in the stimulus
            // sequence, so responses are only collected once the stimulus has been shown.
            var responseSequence = new SimpleSequence("resp")
                .AddEventHandler(this.responseView)
                .AddWaitFor(postStimDelayStep)
                .AddShow("resp")
                .AddStep(getResponseStep)
                .AddHide("resp");
            return new List<ITrialSequence>() { stimSequence, responseSequence };
        }
        /// <summary>
        /// Throws NullReferenceException if called before BuildSequences, because getResponseStep
        /// is still unset then.
        /// </summary>
        protected override ITrialSequenceOutput ConstructOutput() {
            return new SimpleResponseTrialSequenceOutput<int>()
            {
                Response = getResponseStep.GetResult()
            };
        }
    }
}
