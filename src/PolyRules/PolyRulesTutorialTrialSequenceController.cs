/*
 * Defines the tutorial version of a trial as a set of small named sequences rather than one fixed
 * flow. They cover showing and hiding the stimulus and response buttons, submitting a response,
 * pausing, ending the trial and aborting. Which sequence runs when is left to the base tutorial
 * controller and its context id. All of them share one response step, so submitResponse completes
 * the step that showResponseButtons started, and ConstructOutput reads its result.
 */
using System;
using System.Collections.Generic;
using CoreSequence;

namespace PolyRules {
public class PolyRulesTutorialTrialSequenceController : GeneralTutorialSequenceController {
    private GetResponseStep<int> getResponseStep;

    private PolyRulesTaskTrialConfig _config => (PolyRulesTaskTrialConfig)trialConfig;

    public PolyRulesTutorialTrialSequenceController(Guid contextId) : base(contextId) {
    }

    protected override List<ITrialSequence> BuildSequences() {
        // A new step is created on each BuildSequences call. The submitResponse lambda reads this
        // field when it runs, so it acts on the current step.
        getResponseStep = new GetResponseStep<int>("Response", -1, false, 0, true);

        SimpleSequence showStim = new SimpleSequence("showStim")
            .AddEventHandler(stimulusView)
            .AddShow("Stim", null);

        SimpleSequence hideStim = new SimpleSequence("hideStim")
            .AddEventHandler(stimulusView)
            .AddHide("Stim");

        SimpleSequence showResponseButtons = new SimpleSequence("showResponseButtons")
            .AddEventHandler(responseView)
            .AddShow("", null)
            .AddStep(getResponseStep);

        SimpleSequence hideResponseButtons = new SimpleSequence("hideResponseButtons")
            .AddEventHandler(responseView)
            .AddHide("");

        SimpleSequence submitResponse = new SimpleSequence("submitResponse")
            .AddEventHandler(responseView)
            .AddStep(new GeneralSequenceStep(() => {
                // Forces the response step to finish with the config's expected timeout flag and
                // response. That scripted answer is what ConstructOutput then returns.
                getResponseStep.OverrideResult(_config.CorrectTimeOut, _config.CorrectResponse);
            }));

        // pause and unpause only send events to the response view and add no steps of their own.
        SimpleSequence pause = new SimpleSequence("pause")
            .AddEventHandler(responseView)
            .AddEvent("pause");

        SimpleSequence unpause = new SimpleSequence("unpause")
            .AddEventHandler(responseView)
            .AddEvent("unpause");

        SimpleSequence endTrial = new SimpleSequence("endTrial")
            .AddEnd();

        SimpleSequence endTask = new SimpleSequence("endTask")
            .AddAbort("Tutorial ended.");

        return new List<ITrialSequence>() {
            showStim,
            hideStim,
            showResponseButtons,
            submitResponse,
            hideResponseButtons,
            endTrial,
            endTask,
            pause,
            unpause
        };
    }

    protected override ITrialSequenceOutput ConstructOutput() {
        return new SimpleResponseTrialSequenceOutput<int>() {
            Response = getResponseStep.GetResult()
        };
    }
}
}
