/*
 * Per-trial settings that the response view and nav group read. The nav group takes its stimuli
 * from ItemConfig.Trial.SharedNavStimuli, while SharedNavStimuli here is read only by the
 * OverrideResult event.
 */
using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using TaskPattern;

namespace GoNoGo {
    public class GoNoGoTaskResponseViewConfig : TaskResponseViewConfig {
        public int TrialNumber;

        public GoNoGoTaskViewItemConfig ItemConfig;

        public NewMuri.MuriFeedbackSettings FeedbackSettings;

        /// <summary>
        /// Compared with each nav stimulus's AppearTime to decide how long to wait, or how much of
        /// the response window has already passed.
        /// </summary>
        public float CurrentTime;

        public NavButtonLayout NavButtonLayout;
        public NavInputMethod NavInputMethod;

        public ITaskParameters TaskParameters;
        public IAdaptiveDifficultyAlgorithm ResponseWindowAlgorithm;

        public bool ShowPerStimuliTimerBar;

        /// <summary>
        /// 0 skips the feedback element, but the feedback delay still runs.
        /// </summary>
        public double FeedbackDuration;

        public bool ShouldResetForRemedial;

        public bool hideNavButtons;

        public GoNoGoCollectibleStimulus CollectibleStimulus;
        public List<GoNoGoNavigationStimulus> SharedNavStimuli;

        public GoNoGoButtonLayout buttonLayout;
    }
}
