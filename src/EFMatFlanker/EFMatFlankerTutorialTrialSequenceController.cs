/*
 * Defines the flanker tutorial controller, which builds small named sequences instead of one fixed
 * trial. They show or hide the stimulus, show the response buttons while waiting on a response
 * step, raise "submitA" or "submitB" on the response view, or abort with "Tutorial ended.".
 * ConstructOutput returns the response step's result.
 */
using CoreSequence;
using EFMat;
using System.Collections.Generic;
using TaskPattern;
using TDK;
using TDK.NumericKeypad;
using TDK.AV;
using UnityEngine;

namespace EFMatFlanker
{
    // trial sequence of flanker tutorial
    public class EFMatFlankerTutorialTrialSequenceController: GeneralTutorialSequenceController
    {
        /// <summary>
        /// Created in BuildSequences and read by ConstructOutput, which therefore must come later.
        /// </summary>
        private GetResponseStep<int> getResponseStep;
        private EFMatFlankerTrialConfig _config =>  (EFMatFlankerTrialConfig)trialConfig;
        /// <summary>
        /// Passes the context id straight to the base controller.
        /// </summary>
        public EFMatFlankerTutorialTrialSequenceController(System.Guid contextId): base(contextId) {}
        protected override List<ITrialSequence> BuildSequences()
        {
            // Passes -1 where the assessment controller passes a millisecond timeout computed from
            // responseTime.
            getResponseStep = new GetResponseStep<int>("Response", -1, false, 0, true);

            var showStim = new SimpleSequence("showStim")
                .AddEventHandler(this.stimulusView)
                .AddShow("Stim");

            var hideStim = new SimpleSequence("hideStim")
                .AddEventHandler(this.stimulusView)
                .AddHide("Stim");

            // Showing the buttons and waiting for the response are one sequence. Hiding them is a
            // separate sequence.
            var showResponseButtons = new SimpleSequence("showResponseButtons")
                .AddEventHandler(this.responseView)
                .AddShow("resp")
                .AddStep(getResponseStep);

            var hideResponseButtons = new SimpleSequence("hideResponseButtons")
                .AddEventHandler(this.responseView)
                .AddHide("resp");
            
            // These sequences only raise the named event on the response view and then end.
            var submitA = new SimpleSequence("submitA")
                .AddEventHandler(this.responseView)
                .AddEvent("submitA")
                .AddEnd();

            var submitB = new SimpleSequence("submitB")
                .AddEventHandler(this.responseView)
                .AddEvent("submitB")
                .AddEnd();

            // Aborts the tutorial with this message instead of ending normally.
            var endTask = new SimpleSequence("endTask")
                .AddAbort("Tutorial ended.");
            return new List<ITrialSequence>() {showStim, hideStim, showResponseButtons, submitA, submitB, hideResponseButtons, endTask};
        }

        /// <summary>
        /// Wraps the response step's result in the same output type the flanker trial controller
        /// uses.
        /// </summary>
        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<int>()
            {
                Response = getResponseStep.GetResult()
            };
        }
    }
}
