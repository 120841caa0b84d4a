/*
 * Builds nine named sequences of one or two steps each, returned in the order listed: ITI show and
 * hide, stimulus show and hide, delay show and hide, response buttons show and hide, and an end
 * step. Each step is its own sequence, so the base tutorial controller can run them one at a time.
 * The response step is built with -1 where the main controller passes a millisecond timeout.
 * Before the buttons hide, the step's result is replaced with one built from the trial's
 * CorrectResponse, so the output carries that value whatever was clicked.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem.EnhancedTouch;

using CoreSequence;

namespace NewBack2
{
    public class Back2TutorialTrialSequenceController : GeneralTutorialSequenceController
    {
        private ShowElementStep showCueStep;
        private GetResponseStep<int> response1Step;
        private Back2TaskTrialConfig _config { get { return (Back2TaskTrialConfig)trialConfig; } }

        /// <summary>
        /// The context id is only passed to the base controller.
        /// </summary>
        public Back2TutorialTrialSequenceController(Guid contextId) : base(contextId) {
        }

        protected override List<ITrialSequence> BuildSequences()
        {
            showCueStep = new ShowElementStep("Stim");
            response1Step = new GetResponseStep<int>("Response1", -1, false, 0, true);

            SimpleSequence showITI = new SimpleSequence("showITI")
                        .AddEventHandler(stimulusView)
                        .AddShow("ITI");
            SimpleSequence hideITI = new SimpleSequence("hideITI")
                        .AddEventHandler(stimulusView)
                        .AddHide("ITI");
            SimpleSequence showStim1 = new SimpleSequence("showStim1")
                        .AddEventHandler(stimulusView)
                        .AddShow(showCueStep);
            SimpleSequence hideStim1 = new SimpleSequence("hideStim1")
                        .AddEventHandler(stimulusView)
                        .AddHide("Stim");
            SimpleSequence showDelay = new SimpleSequence("showDelay")
                        .AddEventHandler(stimulusView)
                        .AddShow("Delay");
            SimpleSequence hideDelay = new SimpleSequence("hideDelay")
                        .AddEventHandler(stimulusView)
                        .AddHide("Delay");

            SimpleSequence showResponse1Buttons = new SimpleSequence("showResponse1Buttons")
                        .AddEventHandler(responseView)
                        .AddShow("resp")
                        .AddStep(response1Step);
            SimpleSequence hideResponse1Buttons = new SimpleSequence("hideResponse1Buttons")
                        .AddEventHandler(responseView)
                        .AddStep(new GeneralSequenceStep(() => { response1Step.OverrideResult(_config.CorrectResponse == 0, _config.CorrectResponse); }))
                        .AddHide("resp");

            SimpleSequence endTrial = new SimpleSequence("endTrial")
                        .AddStep(new EndStep());

            return new List<ITrialSequence>
            {
                showITI, hideITI, showStim1, hideStim1, showDelay, hideDelay, showResponse1Buttons, hideResponse1Buttons, endTrial
            };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            // Same output type as the main controller, so code that casts to
            // Back2TrialSequenceOutput handles tutorial trials too.
            return new Back2TrialSequenceOutput() {
                Response = response1Step.GetResult(),
                ShowCueTime = showCueStep.StepStartTime
            };
        }
    }

}
