using System;
using System.Collections.Generic;

namespace CoreSequence
{
    /// <summary>
    /// The reading speed tutorial: named pieces the tutorial queue runs on the engine, which is
    /// both views. It shows and hides the story ("Stim") and the Next button ("Resp"), presses
    /// Next ("ClickNext") and ends the task ("EndTask").
    /// </summary>
    public class CoreReadingTutorialSequenceController : GeneralTutorialSequenceController
    {
        public CoreReadingTutorialSequenceController(Guid contextId) : base(contextId)
        {
        }

        protected override List<ITrialSequence> BuildSequences()
        {
            return new List<ITrialSequence>()
            {
                new SimpleSequence("showStim").AddEventHandler(stimulusView).AddShow("Stim"),
                new SimpleSequence("hideStim").AddEventHandler(stimulusView).AddHide("Stim"),
                new SimpleSequence("showResp").AddEventHandler(responseView).AddShow("Resp"),
                new SimpleSequence("hideResp").AddEventHandler(responseView).AddHide("Resp"),
                new SimpleSequence("clickNext").AddEventHandler(responseView).AddEvent("ClickNext"),
                new SimpleSequence("endTask").AddEventHandler(responseView).AddEvent("EndTask").AddEnd(),
            };
        }
    }
}
