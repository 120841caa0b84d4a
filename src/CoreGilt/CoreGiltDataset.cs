using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using LightJson;
using TaskCore;
using TaskPattern;
using UnityEngine;

namespace CoreGilt {
    /// <summary>
    /// Holds the three datasets, keyed "practice", "remedial" and "default", that the task builders
    /// look up; all read the one letter set.
    /// </summary>
    public class CoreGiltDataSource : ITaskDataSource {
        private CoreGiltDataSourceConfig config;
        private Dictionary<string, CoreGiltDataset> datasets;

        public void Configure(ITaskDataSourceConfig config) {
            this.config = (CoreGiltDataSourceConfig)config;
            this.config.DatasetSourceAsset.Initialize();
            datasets = new Dictionary<string, CoreGiltDataset>();
            AddDataset("practice");
            AddDataset("remedial");
            AddDataset("default");
        }

        private void AddDataset(string key) {
            datasets.Add(key, new CoreGiltDataset(new CoreGiltDatasetConfig {
                UseDifficultyAlgorithm = config.UseDifficultyAlgorithm,
                ItemSelector = config.ItemSelector,
                DifficultyAlgorithm = config.DifficultyAlgorithm,
                TimingConfig = config.TimingConfig,
                DataSetSourceAsset = config.DatasetSourceAsset
            }).CreateEvaluator());
        }

        /// <summary>An unknown key logs an error and returns null.</summary>
        public virtual CoreGiltDataset DatasetWithKey(string key) {
            if (!datasets.ContainsKey(key)) {
                Debug.LogError("[CoreGiltDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
                return null;
            }
            return datasets[key];
        }
    }

    public class CoreGiltDataSourceConfig : ITaskDataSourceConfig {
        public bool UseDifficultyAlgorithm { get; set; }
        public IItemSelector ItemSelector { get; set; }
        public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm { get; set; }
        public CoreGiltTimingConfig TimingConfig;
        public CoreGiltDatasetSourceAsset DatasetSourceAsset { get; set; }
    }

    public class CoreGiltDatasetConfig {
        public bool UseDifficultyAlgorithm { get; set; }
        public IItemSelector ItemSelector { get; set; }
        public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm { get; set; }
        public CoreGiltTimingConfig TimingConfig { get; set; }
        public CoreGiltDatasetSourceAsset DataSetSourceAsset { get; set; }
    }

    /// <summary>
    /// Hands out one letter a trial: with the difficulty algorithm a letter at the algorithm's
    /// level, otherwise the item selector's next trial of the list. The algorithm's end, a level
    /// with no letter, or the end of the list ends the set.
    /// </summary>
    public class CoreGiltDataset : DifficultyAlgorithmControlledDataset<CoreGiltDatasetItem> {
        private readonly CoreGiltDatasetConfig config;
        private readonly IItemSelector itemSelector;
        private bool selectorStarted;

        public CoreGiltTrialEvaluator Evaluator { get; private set; }
        public int NumTrials => config.DataSetSourceAsset.NumTrials;

        public CoreGiltDataset(CoreGiltDatasetConfig config)
            : base(config.DifficultyAlgorithm, null, default(JsonValue)) {
            this.config = config;
            itemSelector = config.ItemSelector;
        }

        public CoreGiltDataset CreateEvaluator() {
            Evaluator = new CoreGiltTrialEvaluator();
            return this;
        }

        protected override CoreGiltDatasetItem GenerateNextTrial(int difficultyLevel) {
            CoreGiltJsonTrial trial;
            if (config.UseDifficultyAlgorithm || itemSelector == null) {
                trial = config.DataSetSourceAsset.GetNextShuffledTrialAtDifficulty(difficultyLevel);
            }
            else {
                // The selector is shared by the datasets of one stage, so each set starts it
                // afresh on its own first trial.
                if (!selectorStarted) {
                    itemSelector.Initialize();
                    selectorStarted = true;
                }
                trial = config.DataSetSourceAsset.GetTrialByIndex(itemSelector.GetNextItem());
            }
            if (trial == null) {
                Debug.Log($"[CoreGiltDataset] No letter for difficulty {difficultyLevel}");
                return null;
            }

            CoreGiltStimuliConfig stim = config.DataSetSourceAsset.GetStimuli(trial.stimulusId);
            CoreGiltChoiceConfig[] choices = config.DataSetSourceAsset.GetChoices(trial.responseSetId);
            if (choices == null) {
                Debug.LogError("[CoreGiltDataset] No choices " + trial.responseSetId + " for stimulus " + stim.id);
                return null;
            }
            // The choice ids are the letters, so the correct answer is the shown letter.
            return new CoreGiltDatasetItem {
                stimulus = stim,
                choices = choices,
                correctResponse = stim.letter
            };
        }
    }

    /// <summary>One trial: the fragmented letter, the choices offered, and the correct choice's id.</summary>
    public class CoreGiltDatasetItem {
        public CoreGiltStimuliConfig stimulus;
        public CoreGiltChoiceConfig[] choices;
        public string correctResponse;
    }

    /// <summary>What is shown for one trial: the dataset item plus the shared timing settings.</summary>
    public class CoreGiltItemConfig {
        public CoreGiltDatasetItem trialConfig;
        public CoreGiltTimingConfig timingConfig;
    }

    public class CoreGiltTrialEvaluator : ITrialEvaluator {
        /// <summary>Exact match of the chosen id with the correct one; "Skip" and a timeout are wrong.</summary>
        public bool Evaluate(CoreGiltDatasetItem trialConfig, string selectedValue) {
            return trialConfig.correctResponse == selectedValue;
        }
    }
}
