/*
 * Bundles the item, timing and assessment info that the stimulus view reads. The single-argument
 * form leaves timing and assessment null, while the view's presentation reads both the interval
 * and the testing features, so trial use needs the three-argument form. GetStimDuration sums
 * stream lengths in the same order and with the same null skipping as playback.
 */
using RALNOFEN.Audio;
using Stimuli;
using Stimuli.BKBSentences;
using TaskPattern;

namespace VoiceTask
{
    public class VoiceTaskStimulusViewConfig : ITaskViewConfig
    {
        public VoiceTaskItemConfig ItemConfig { get; private set; }
        public VoiceTaskTimingConfig TimingConfig { get; private set; }
        public AssessmentInfo AssessmentInfo { get; private set; }
        
        public VoiceTaskStimulusViewConfig(VoiceTaskItemConfig itemConfig, VoiceTaskTimingConfig timingConfig, AssessmentInfo assessmentInfo)
        {
            ItemConfig = itemConfig;
            TimingConfig = timingConfig;
            AssessmentInfo = assessmentInfo;
        }

        /// <summary>
        /// A stimulus played on its own (a tutorial step's sentence), with no trial timing.
        /// </summary>
        public VoiceTaskStimulusViewConfig(VoiceTaskItemConfig itemConfig) : this(itemConfig, null, null)
        {
        }

        public IBGCStream[] GetStimulus()
        {
            if (ItemConfig.AudioStimulus != null)
            {
                return ItemConfig.AudioStimulus;
            }

            return null;
        }

        /// <summary>
        /// Null entries are skipped as in playback. For example, streams of 1.2 and 0.8 plus one
        /// null give 2.0; a missing array gives 0.
        /// </summary>
        public double GetStimDuration()
        {
            if (ItemConfig.AudioStimulus == null)
            {
                return 0;
            }

            double duration = 0;
            foreach (var stim in ItemConfig.AudioStimulus)
            {
                if (stim != null)
                {
                    duration += stim.Duration();
                }
            }

            return duration;
        }
    }
}
