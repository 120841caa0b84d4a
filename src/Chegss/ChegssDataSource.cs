using System.Collections.Generic;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using LightJson;
using TaskCore;
using TaskPattern;
using UnityEngine;

namespace Chegss {
    /// <summary>
    /// Initializes the stage's dataset source asset once and hands out one dataset per block
    /// ("practice", "remedial", "default").
    /// </summary>
    public class ChegssDataSource : ITaskDataSource {
        private ChegssDataSourceConfig _config;
        private Dictionary<string, ChegssDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config) {
            _config = config as ChegssDataSourceConfig;
            _config.DatasetSourceAsset.Initialize();
            _datasets = new Dictionary<string, ChegssDataset>();
            foreach (string key in new[] { "practice", "remedial", "default" }) {
                _datasets.Add(key, new ChegssDataset(_config).CreateEvaluator());
            }
        }

        /// <summary>
        /// An unknown key logs an error and returns null.
        /// </summary>
        public virtual ChegssDataset DatasetWithKey(string key) {
            if (!_datasets.ContainsKey(key)) {
                Debug.LogError("[ChegssDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
                return null;
            }
            return _datasets[key];
        }
    }

    /// <summary>
    /// Hands out the asset's trials: with the difficulty algorithm the trial at the current level
    /// (level 1 is the first trial), otherwise the item selector's next index. A trial past the
    /// end of the list, or the algorithm's end, ends the set.
    /// </summary>
    public class ChegssDataset : DifficultyAlgorithmControlledDataset<ChegssDatasetItem> {
        private readonly ChegssDataSourceConfig _config;
        private bool _selectorStarted;

        public ChegssTrialEvaluator Evaluator { get; private set; }
        public int NumTrials => _config.DatasetSourceAsset.NumTrials;

        public ChegssDataset(ChegssDataSourceConfig config)
            : base(config.DifficultyAlgorithm, null, default(JsonValue)) {
            _config = config;
        }

        public ChegssDataset CreateEvaluator() {
            Evaluator = new ChegssTrialEvaluator();
            return this;
        }

        protected override ChegssDatasetItem GenerateNextTrial(int difficultyLevel) {
            // The selector is shared by the datasets of one stage, so each set starts it afresh
            // on its own first trial.
            if (!_selectorStarted) {
                _config.ItemSelector?.Initialize();
                _selectorStarted = true;
            }
            int index = _config.UseDifficultyAlgorithm || _config.ItemSelector == null
                ? difficultyLevel - 1
                : _config.ItemSelector.GetNextItem();
            if (index < 0) {
                return null;
            }

            ChegssDatasetSourceAsset asset = _config.DatasetSourceAsset;
            ChegssJsonTrial trial = asset.GetTrialByIndex(index);
            if (trial == null) {
                return null;
            }
            ChegssStimuliConfig stimulus = asset.GetStimuli(trial.stimulusId);
            if (stimulus == null) {
                Debug.LogError($"No stimulus {trial.stimulusId} for trial {index}");
                return null;
            }
            // The masking noise is the resource the trial (or else its stimulus) names.
            string mask = !string.IsNullOrEmpty(trial.mask) ? trial.mask : stimulus.mask;
            if (!string.IsNullOrEmpty(mask)) {
                stimulus.maskAudioClip = asset.GetAudioClip(mask);
            }
            ChegssChoiceConfig[] choices = asset.GetChoices(index);
            ChegssChoiceConfig correct = choices?.FirstOrDefault(IsCorrect);
            return new ChegssDatasetItem {
                stimulus = stimulus,
                choices = choices,
                correctResponse = correct == null ? "" : correct.responseSetId
            };
        }

        /// <summary>A choice is the correct one when its "correct" reads true, yes or 1.</summary>
        private static bool IsCorrect(ChegssChoiceConfig choice) {
            string value = (choice.correct ?? "").Trim().ToLowerInvariant();
            return value == "true" || value == "yes" || value == "1";
        }
    }

    /// <summary>
    /// One trial: the spoken word (with its masking noise), the pictures offered, and the
    /// responseSetId of the correct picture ("" when none is correct).
    /// </summary>
    public class ChegssDatasetItem {
        public ChegssStimuliConfig stimulus;
        public ChegssChoiceConfig[] choices;
        public string correctResponse;
    }
}
