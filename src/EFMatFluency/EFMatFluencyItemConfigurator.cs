using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public EFMatFluencyDataset dataset;
    }

    /// <summary>
    /// Picks the problem of the current trial from the stage's dataset.
    /// </summary>
    public class EFMatFluencyItemConfigurator : ITaskItemConfigurator
    {
        private EFMatFluencyDatasetItem _trial;

        public EFMatFluencyItemConfiguratorConfig Config { get; private set; }

        /// <summary>The task writes this just before calling UpdateConfiguration.</summary>
        public int trialIndex;

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            Config = config as EFMatFluencyItemConfiguratorConfig;
            return this;
        }

        /// <summary>
        /// Takes the problem at trialIndex; false when the dataset has none left (a fixed set at
        /// its end, or the combined set after its two rounds).
        /// </summary>
        public bool UpdateConfiguration()
        {
            _trial = Config.dataset.TrialAtIndex(trialIndex);
            return _trial != null;
        }

        public EFMatFluencyDatasetItem Trial()
        {
            return _trial;
        }
    }
}
