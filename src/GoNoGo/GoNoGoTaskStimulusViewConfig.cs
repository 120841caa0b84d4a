/*
 * Settings for the stimulus view, which reads the rule text from ItemConfig.
 */
using TaskPattern;

namespace GoNoGo {
    public class GoNoGoTaskStimulusViewConfig : ITaskViewConfig {
        public GoNoGoTaskViewItemConfig ItemConfig;
        public bool ShowPerStimuliTimerBar;
    }
}
