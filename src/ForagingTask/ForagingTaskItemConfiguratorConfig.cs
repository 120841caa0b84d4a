/*
 * Carries what ForagingTaskItemConfigurator needs from the builder: the timing config, the dataset
 * it draws trials from, and the stimulus collection its sound renderer is built from. All three
 * are fixed at construction.
 */
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Audio;
using Stimuli;
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public ForagingTaskTimingConfig TimingConfig { get; private set; }
        public ForagingTaskDataset Dataset { get; private set; }
        public StimulusCollection StimulusCollection { get; private set; }

        public ForagingTaskItemConfiguratorConfig(
            ForagingTaskTimingConfig timingConfig, ForagingTaskDataset dataset, StimulusCollection stimulusCollection)
        {
            TimingConfig = timingConfig;
            Dataset = dataset;
            this.StimulusCollection = stimulusCollection;
        }
    }
}
