/*
 * Runs a trial as two sequences side by side. The stimulus sequence waits through the ITI and
 * shows the stimulus, then either keeps it up for a fixed time and waits out the rest of the
 * response window, or hides it after its display time or the response, whichever comes first, and
 * waits for the response. The response sequence waits until the stimulus is shown, activates the
 * buttons, collects one int answer with a millisecond timeout and deactivates them. The output
 * pairs that answer with the time the stimulus appeared.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem.EnhancedTouch;

using CoreSequence;

namespace NewBack2
{
    public class Back2TrialSequenceController : GeneralTrialSequenceController
    {
        private Back2TaskTrialConfig _config { get { return (Back2TaskTrialConfig)trialConfig; } }
        private ShowElementStep showCueStep;
        private GetResponseStep<int> getResponseStep;

        
        protected override List<ITrialSequence> BuildSequences()
        {
            // A sync point: the response sequence waits for it, so the buttons become active only
            // after the stimulus is shown.
            IHideElementProviderStep waitForViewTransition = new EmptyStep();

            // The timeout is converted to whole milliseconds: 8.0 seconds becomes 8000.
            getResponseStep = new GetResponseStep<int>(
                "Response",
                (int)Mathf.RoundToInt(_config.itemConfig.responseTimeOutTime * 1000),
                false);

            showCueStep = new ShowElementStep("Stim");


            SimpleSequence stimulusSequence = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddShow("ITI")
                .AddWaitSeconds(_config.timingConfig.itiDuration)
                .AddHide("ITI")
                .AddShow(showCueStep)
                .AddStep(waitForViewTransition);

            if (_config.timingConfig.fixedStimDuration)
            {
                stimulusSequence
                    .AddWaitSeconds(_config.itemConfig.stimDisplayTime)
                    .AddHide("Stim")
                    .AddWaitSeconds(Mathf.Max(0, _config.itemConfig.responseTimeOutTime - _config.itemConfig.stimDisplayTime));
            }
            else
            {
                stimulusSequence
                    .AddStep(new WhenAnyStep(
                        BasicWaitStep.FromSeconds(_config.itemConfig.stimDisplayTime),
                        new WaitUntilFinishedStep(getResponseStep)))
                    .AddHide("Stim")
                    .AddWaitFor(getResponseStep);
            }

            SimpleSequence responseSequence = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(waitForViewTransition)
                .AddShow("")
                .AddStep(getResponseStep)
                .AddHide("");


            return new List<ITrialSequence>() { stimulusSequence, responseSequence };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new Back2TrialSequenceOutput() {
                Response = getResponseStep.GetResult(),
                ShowCueTime = showCueStep.StepStartTime
            };
        }
    }

    public class Back2TrialSequenceOutput : GeneralTrialSequenceOutput
    {
        public ResponseStepResult<int> Response;
        public double ShowCueTime;
     }

}
