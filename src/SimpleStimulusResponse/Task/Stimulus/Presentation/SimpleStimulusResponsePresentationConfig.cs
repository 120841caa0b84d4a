/*
 * Data for one stimulus presentation: optional timing and position, an id, the resources shown in
 * list order, and type strings.
 */
using System.Collections.Generic;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.Timing;

namespace SimpleStimulusResponse.Task.Stimulus.Presentation {
    public class SimpleStimulusResponsePresentationConfig {
        public SimpleStimulusResponseTrialItemTimingConfig timingConfig;
        public SimpleStimulusResponseTrialItemPositionConfig positionConfig;
        public string id;
        public List<ISimpleStimulusResponseResource> resources = new List<ISimpleStimulusResponseResource>();
        public List<string> types = new List<string>();
        /// <summary>
        /// Stays -1 until PresentAllResources stamps it with Epoch.Time.
        /// </summary>
        public double presentedAtTime = -1d;
    }
}
