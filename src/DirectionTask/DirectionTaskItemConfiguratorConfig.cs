/*
 * Immutable settings handed to the item configurator's Configure. They hold the dataset that
 * supplies trials, the timing config, the stimulus direction, the stimulus collection used to
 * build the audio renderer, and the two flags that choose audio or image stimuli. All values are
 * fixed by the constructor; the builder fills them from the task config and the chosen dataset.
 */
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Scripting;
using LightJson;
using Stimuli;
using TaskPattern;

namespace DirectionTask
{
    public class DirectionTaskItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public DirectionTaskTimingConfig TimingConfig { get; private set; }
        public DirectionTaskDataset.DirectionTaskDataset Dataset { get; private set; }
        public StimulusCollection StimulusCollection { get; private set; }
        public bool IsAudioStimulus { get; private set; }
        public bool IsImageStimulus { get; private set; }
        public IStimulusDirection StimulusDirection { get; private set; }
        public DirectionTaskItemConfiguratorConfig(DirectionTaskTimingConfig timingConfig, DirectionTaskDataset.DirectionTaskDataset dataset, bool isAudioStimulus, bool isImageStimulus, StimulusCollection stimulusCollection, IStimulusDirection stimulusDirection)
        {
            TimingConfig = timingConfig;
            Dataset = dataset;
            IsAudioStimulus = isAudioStimulus;
            IsImageStimulus = isImageStimulus;
            StimulusCollection = stimulusCollection;
            StimulusDirection = stimulusDirection;
        }
    }
}
