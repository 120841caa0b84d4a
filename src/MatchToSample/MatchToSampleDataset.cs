using Algorithm.ItemSelector;
using LightJson;
using TaskCore;
using TaskPattern;
using UnityEngine;

namespace MatchToSample {
    /// <summary>
    /// Hands out the asset's trials: with the difficulty algorithm the trial at the current level
    /// (level 1 is the first trial of the list), otherwise the item selector's next index. A
    /// trial past the end of the list, or the algorithm's end, ends the set.
    /// </summary>
    public class MatchToSampleDataset : DifficultyAlgorithmControlledDataset<MatchToSampleDatasetItem> {
        private readonly MatchToSampleDatasetConfig _config;
        private readonly IItemSelector _itemSelector;
        private bool _selectorStarted;

        public MatchToSampleTrialEvaluator Evaluator { get; private set; }
        public int NumTrials => _config.DatasetSourceAsset.NumTrials;

        public MatchToSampleDataset(MatchToSampleDatasetConfig config)
            : base(config.DifficultyAlgorithm, null, default(JsonValue)) {
            _config = config;
            _itemSelector = config.ItemSelector;
        }

        public MatchToSampleDataset CreateEvaluator() {
            Evaluator = new MatchToSampleTrialEvaluator();
            return this;
        }

        protected override MatchToSampleDatasetItem GenerateNextTrial(int difficultyLevel) {
            // The selector is shared by the datasets of one stage, so each set starts it afresh
            // on its own first trial.
            if (!_selectorStarted) {
                _itemSelector?.Initialize();
                _selectorStarted = true;
            }
            int trialIndex = _config.UseDifficultyAlgorithm || _itemSelector == null
                ? difficultyLevel - 1
                : _itemSelector.GetNextItem();
            if (trialIndex < 0) {
                Debug.LogError($"[MatchToSampleDataset] No trial for index {trialIndex}");
                return null;
            }
            return _config.DatasetSourceAsset.GetItem(trialIndex);
        }
    }

    /// <summary>
    /// One trial: the stimuli played in order, the choices offered, and the responseSetId of the
    /// correct choice ("" when no choice is correct, so only a timeout is right).
    /// </summary>
    public class MatchToSampleDatasetItem {
        public MatchToSampleStimuliConfig[] stimulus;
        public MatchToSampleChoiceConfig[] choices;
        public string correctResponse;
    }

    public class MatchToSampleTrialEvaluator : ITrialEvaluator {
        public bool Evaluate(MatchToSampleDatasetItem trialConfig, string selectedValue) {
            return trialConfig.correctResponse == selectedValue;
        }
    }
}
