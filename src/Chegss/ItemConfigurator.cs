/*
 * Picks the dataset item each trial presents. Configure stores the configurator config and builds
 * Stim from its timing and volume. UpdateConfiguration then runs once per trial: it reads the
 * trial index and previous result, asks the dataset for the next item, and stores it in Stim and
 * Trial. When the dataset returns null, Stim becomes null and HasTrial turns false.
 */
using System;
using TaskPattern;
using UnityEngine;

namespace Chegss
{

    public class ChegssItemConfig
    {
        public ChegssDatasetItem trialConfig;
        public ChegssTimingConfig timingConfig;
        public float masterVolume;
    }

    public class ChegssItemConfigurator : ITaskItemConfigurator
    {
        ChegssItemConfiguratorConfig Config;
        public int TrialIndex => trialIndex;
        int trialIndex;
        public ChegssDatasetItem Trial => _trial;
        ChegssDatasetItem _trial;
        public bool HasTrial => _trial != null;

        public ChegssItemConfig Stim { get; protected set; }

        public virtual ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            this.Config = config as ChegssItemConfiguratorConfig;
            CreateConfigs();
            return this;
        }
        protected virtual void CreateConfigs()
        {
            // An existing Stim is reused and its fields are updated in place.
            if(this.Stim == null)
            {
                Stim = new ChegssItemConfig();
            }
            Stim.timingConfig = Config.timingConfig;
            // Trial is still null when Configure runs before any UpdateConfiguration.
            Stim.trialConfig = Trial;
            Stim.masterVolume = Config.masterVolume;
        }

        public virtual void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            // Defaults to true, so a first trial with no previous result is chosen as if it
            // followed a correct answer.
            Boolean wasCorrect = true;
            var generalParams = configuratorParams as GeneralTaskItemConfiguratorParams;
            trialIndex = generalParams.trialIndex;
            if (generalParams?.trialResult != null)
            {
                wasCorrect = (generalParams.trialResult as ChegssTaskTrialResult).isCorrect;
            }
            ChegssDatasetItem nextTrial = NextTrial(wasCorrect);

            SetStim(nextTrial);

            _trial = nextTrial;

            SetResponses();
        }

        protected ChegssDatasetItem NextTrial(bool previousTrialCorrect)
        {
            // Selection, including any adaptation to the previous answer, happens inside the
            // dataset.
            return Config.dataset.NextTrial(previousTrialCorrect);
        }

        protected virtual void SetStim(ChegssDatasetItem nextTrial)
        {
            if (nextTrial == null)
            {
                // Stim stays null until CreateConfigs builds a new one.
                Stim = null;
            }
            else
            {
                Stim.trialConfig = nextTrial;
            }
        }

        protected virtual void SetResponses()
        {
        }
    }

    public class ChegssItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public ChegssTimingConfig timingConfig;
        public float masterVolume;
        public ChegssDataset dataset;
    }
}
