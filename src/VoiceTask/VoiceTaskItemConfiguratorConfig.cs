/*
 * Bundles what VoiceTaskItemConfigurator.Configure needs: the timing config, the dataset it pulls
 * items from, and the stimulus collection it turns into an audio renderer.
 */
using TaskPattern;
using Stimuli;

namespace VoiceTask
{
    public class VoiceTaskItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public VoiceTaskTimingConfig TimingConfig { get; private set; }
        public VoiceTaskDataset Dataset { get; private set; }
        public StimulusCollection StimulusCollection { get; private set; }
        
        public VoiceTaskItemConfiguratorConfig(VoiceTaskTimingConfig timingConfig, VoiceTaskDataset dataset, StimulusCollection stimulusCollection)
        {
            TimingConfig = timingConfig;
            Dataset = dataset;
            StimulusCollection = stimulusCollection;
        }
    }
}
