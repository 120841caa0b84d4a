using TaskPattern;
using UnityEngine;

namespace NewMuriHub {
    /// <summary>
    /// Takes the part of each trial from the dataset by the trial's index; Part is null past the
    /// last part.
    /// </summary>
    public class MuriHubItemConfigurator : ITaskItemConfigurator {
        private MuriHubItemConfiguratorConfig _config;

        public MuriHubPart Part { get; private set; }

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config) {
            _config = config as MuriHubItemConfiguratorConfig;
            return this;
        }

        public void UpdateConfiguration(int trialIndex) {
            Part = _config.dataset?.NextTrial(trialIndex);
        }
    }

    public class MuriHubItemConfiguratorConfig : ITaskItemConfiguratorConfig {
        public MuriHubDataset dataset;
        public ScriptableObject stimulusSet;
    }
}
