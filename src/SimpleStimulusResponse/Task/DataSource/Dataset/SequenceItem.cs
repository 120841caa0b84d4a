using System.Collections.Generic;
using SimpleStimulusResponse.Task.Timing;

namespace SimpleStimulusResponse.Task.DataSource.Dataset {
    /// <summary>
    /// One step of a sequenced presentation: the resources of presentationTypes under
    /// presentationID, shown after its timing's delay at its position. A null timing shows it at
    /// once.
    /// </summary>
    public class SequenceItem {
        public string presentationID;
        public List<string> presentationTypes;
        public SimpleStimulusResponseTrialItemTimingConfig timingConfig;
        public SimpleStimulusResponseTrialItemPositionConfig positionConfig;
    }
}
