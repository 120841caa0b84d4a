/*
 * Carries what a stimulus view needs for one trial: the item config with its audio stimulus, the
 * timing and the assessment info.
 */
using Stimuli;
using Stimuli.Loops;
using Stimuli.Noises;
using TaskPattern;
using AssessmentInfo = Stimuli.AssessmentInfo;

namespace ForagingTask
{
    public class ForagingTaskStimulusViewConfig : ITaskViewConfig
    {
        public ForagingTaskItemConfig ItemConfig { get; private set; }
        public ForagingTaskTimingConfig TimingConfig { get; private set; }
        public AssessmentInfo AssessmentInfo { get; private set; }

        public ForagingTaskStimulusViewConfig(ForagingTaskItemConfig itemConfig, ForagingTaskTimingConfig timingConfig, AssessmentInfo assessmentInfo)
        {       
            ItemConfig = itemConfig;
            TimingConfig = timingConfig;
            AssessmentInfo = assessmentInfo;
        }

        /// <summary>
        /// Returns the audio stimulus cast to T, or default(T) when there is none. Asking for a T
        /// that the stimulus is not raises InvalidCastException.
        /// </summary>
        public T GetStimulus<T>()
        {
            if (ItemConfig.AudioStimulus != null) return (T) ItemConfig.AudioStimulus;

            return default;
        }
    }
}
