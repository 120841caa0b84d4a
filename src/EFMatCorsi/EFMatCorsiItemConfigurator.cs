using System.Collections.Generic;
using TaskPattern;

namespace EFMatCorsi
{
    /// <summary>
    /// How one block of the board shows in a trial.
    /// </summary>
    public class EFMatCorsiItemConfig
    {
        /// <summary>
        /// The block's place in the target sequence, -1 when it is not a target.
        /// </summary>
        public int presentOrder = -1;
        public int imageIndex;
        /// <summary>
        /// A plain coloured block instead of a picture.
        /// </summary>
        public bool isAnonymousBlock = true;
    }

    public class EFMatCorsiItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public EFMatCorsiDataset dataset;
    }

    /// <summary>
    /// Makes the trial at the params' trial index current and gives one config a block of the
    /// board; StimConfigs is null when the dataset has no trial at that index.
    /// </summary>
    public class EFMatCorsiItemConfigurator : ITaskItemConfigurator
    {
        public EFMatCorsiItemConfiguratorConfig Config;
        public List<EFMatCorsiItemConfig> StimConfigs { get; protected set; }
        public EFMatCorsiDatasetItem Trial { get; protected set; }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            Config = config as EFMatCorsiItemConfiguratorConfig;
            return this;
        }

        public virtual void UpdateConfiguration(GeneralTaskItemConfiguratorParams configuratorParams)
        {
            Trial = Config?.dataset?.SelectTrial(configuratorParams.trialIndex);
            if (Trial == null)
            {
                StimConfigs = null;
                return;
            }

            StimConfigs = new List<EFMatCorsiItemConfig>();
            for (int block = 0; block < Trial.blockCount; block++)
            {
                StimConfigs.Add(new EFMatCorsiItemConfig
                {
                    presentOrder = Trial.targetSequence.IndexOf(block),
                    imageIndex = block,
                });
            }
        }
    }
}
