/*
 * Builds a set of separately named sequences that can be run one at a time: show or hide the
 * label, the target and the response panel, raise the "submitA" or "submitB" events on the
 * response view, and abort with "Tutorial ended.". Only the show-response sequence collects input.
 * Unlike the trial controller, it passes no timeout from the timing config and ignores backspace.
 */
using CoreSequence;
using System;
using System.Collections.Generic;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTutorialTrialSequenceController : GeneralTutorialSequenceController
    {
        private EFMatRuleSwitchTrialConfig _config => trialConfig as EFMatRuleSwitchTrialConfig;
        private GetResponseStep<int> getResponseStep;

        public EFMatRuleSwitchTutorialTrialSequenceController(Guid contextId) : base(contextId)
        {

        }

        protected override List<ITrialSequence> BuildSequences()
        {
            // The timeout of -1 and ignoreBackspace true differ from the timed trial controller,
            // which uses responseTime.
            getResponseStep = new GetResponseStep<int>(
                eventName: "Response",
                millisecondsTimeout: -1,
                ignoreReturnKey: false,
                ignoreBackspace: true);

            var showTargetSequence = new SimpleSequence("showTarget")
                .AddEventHandler(stimulusView)
                .AddShow("target");

            var hideTargetSequence = new SimpleSequence("hideTarget")
                .AddEventHandler(stimulusView)
                .AddHide("target");

            var showLabelSequence = new SimpleSequence("showLabel")
                .AddEventHandler(stimulusView)
                .AddShow("label");

            var hideLabelSequence = new SimpleSequence("hideLabel")
                .AddEventHandler(stimulusView)
                .AddHide("label");

            // The response step sits in the same sequence as the panel's show. Hiding is a
            // separate sequence that does not wait on it.
            var showResponseSequence = new SimpleSequence("showResponse")
                .AddEventHandler(responseView)
                .AddShow("resp")
                .AddStep(getResponseStep);

            var hideResponseSequence = new SimpleSequence("hideResponse")
                .AddEventHandler(responseView)
                .AddHide("resp");

            // Each submit sequence raises its event on the response view and then ends.
            var FlankerAResponseSubmitSequence = new SimpleSequence("submitA")
                .AddEventHandler(responseView)
                .AddEvent("submitA")
                .AddEnd();

            var FlankerBResponseSubmitSequence = new SimpleSequence("submitB")
                .AddEventHandler(responseView)
                .AddEvent("submitB")
                .AddEnd();

            // This is a blocking sequence here to force the task ending if the user ask for it. 
            var endTaskSequence = new SimpleSequence("endTask")
                .AddAbort("Tutorial ended.");

            // The order of this list does not control timing; each entry is addressed by its name.
            return new List<ITrialSequence>
            {
                showLabelSequence,
                hideLabelSequence,
                showTargetSequence,
                hideTargetSequence,
                showResponseSequence,
                hideResponseSequence,
                FlankerAResponseSubmitSequence,
                FlankerBResponseSubmitSequence,
                endTaskSequence
            };
        }

        /// <summary>
        /// Reads the single response step. It throws NullReferenceException if BuildSequences has
        /// not run.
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
