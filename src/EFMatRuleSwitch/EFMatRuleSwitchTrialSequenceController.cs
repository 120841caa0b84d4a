/*
 * Runs one rule-switch trial as two parallel sequences on the stimulus and response views. An
 * empty step links them so the response panel appears together with the target, and the shared
 * response step both collects the answer and lets the stimulus side finish. The output wraps that
 * step's result.
 */
using CoreSequence;
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using EFMat;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTrialSequenceController : GeneralTrialSequenceController
    {
        private EFMatRuleSwitchTrialConfig _config => trialConfig as EFMatRuleSwitchTrialConfig;
        private GetResponseStep<int> getResponseStep;

        protected override List<ITrialSequence> BuildSequences()
        {
            var emptyStep = new EmptyStep();
            // The response window is responseTime converted to whole milliseconds: 2.5 s gives
            // 2500.
            getResponseStep = new GetResponseStep<int>(
                eventName: "Response",
                millisecondsTimeout: Mathf.RoundToInt(_config.timingConfig.responseTime * 1000f),
                ignoreReturnKey: false,
                ignoreBackspace: false);

            // Label first, then preTaskTime seconds of label alone, then the empty step releases
            // the response side. The target shows until a response or stimDisplayTime, then hides.
            // After that the sequence keeps waiting for the response before clearing the label.
            var stimSequence = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("label")
                .AddWaitSeconds(_config.timingConfig.preTaskTime)
                .AddStep(emptyStep)
                .AddShow("target")
                .AddWaitForWithTimeOutSeconds(getResponseStep, _config.timingConfig.stimDisplayTime)
                .AddHide("target")
                .AddWaitFor(getResponseStep)
                .AddHide("label");

            // Waiting on the empty step keeps the response panel hidden during the label-only
            // lead-in.
            var responseSequence = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(emptyStep)
                .AddShow("resp")
                .AddStep(getResponseStep)
                .AddHide("resp");

            return new List<ITrialSequence>
            {
                stimSequence,
                responseSequence
            };
        }

        /// <summary>
        /// getResponseStep is assigned in BuildSequences, so calling this before building throws
        /// NullReferenceException.
        /// </summary>
        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<int>()
            {
                Response = getResponseStep.GetResult(),
            };
        }
    }
}
