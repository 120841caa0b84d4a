/*
 * Carries the item, timing and assessment info that the stimulus view needs for one trial.
 */
using TaskPattern;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskStimulusViewConfig : ITaskViewConfig
    {
        public DirectionTaskItemConfig ItemConfig { get; private set; }
        public DirectionTaskTimingConfig TimingConfig { get; private set; }
        public Stimuli.AssessmentInfo AssessmentInfo { get; private set; }

        
        public DirectionTaskStimulusViewConfig(DirectionTaskItemConfig itemConfig, DirectionTaskTimingConfig timingConfig, Stimuli.AssessmentInfo assessmentInfo)
        {
            ItemConfig = itemConfig;
            TimingConfig = timingConfig;
            AssessmentInfo = assessmentInfo;
        }

        /// <summary>
        /// A stimulus alone, as the runner's tutorial plays it (no timing or assessment).
        /// </summary>
        public DirectionTaskStimulusViewConfig(DirectionTaskItemConfig itemConfig)
            : this(itemConfig, null, null)
        {
        }
        
        /// <summary>
        /// Returns the audio stimulus if set, else the image, else default(T). T must match the
        /// stored object's type: a mismatched reference type throws InvalidCastException rather
        /// than falling through to the image.
        /// </summary>
        public T GetStimulus<T>()
        {
            return ItemConfig.AudioStimulus != null 
                ? (T)(object)ItemConfig.AudioStimulus
                : ItemConfig.ImageStimulus != null 
                    ? (T)(object)ItemConfig.ImageStimulus 
                    : default;
        }
        
    }
}
