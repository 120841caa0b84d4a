/*
 * Generates a small set of random trial items and orders them with the task config's item
 * selector. CreateTrials, CreateZeroTrials and CreateEvaluator each return this, so the data
 * source can chain them after construction. The difficulty algorithm is taken from the task config
 * and initialized in CreateTrials. The item configurator later calls SubmitTrialResult on it
 * through Algorithm.
 */
using System.Collections.Generic;
using Algorithm.ItemSelector;
using Algorithm.AdaptiveDifficultyAlgorithm;
using UnityEngine;

namespace NewMuriStarter {
    public class MuriStarterDataset {
        // Dataset config
        private readonly MuriStarterDatasetConfig config;

        // trials
        public List<MuriStarterDatasetItem> Trials { get; protected set; }
        /// <summary>
        /// Filled alongside Trials with the same number of independently generated items. These
        /// items are not passed through the item selector.
        /// </summary>
        public List<MuriStarterDatasetItem> TrialsHard { get; protected set; }

        private MuriStarterTrialEvaluator _evaluator;
        public MuriStarterTrialEvaluator Evaluator => _evaluator;

        private IAdaptiveDifficultyAlgorithm _algorithm;
        public IAdaptiveDifficultyAlgorithm Algorithm => _algorithm;

        /// <summary>
        /// Sets both how many items are generated and how many are drawn by the item selector, so
        /// Trials ends up with five entries.
        /// </summary>
        private readonly int numTrials = 5;

        public MuriStarterDataset(MuriStarterDatasetConfig config) {
            this.config = config;
    }

        public MuriStarterDataset CreateZeroTrials() {
            Trials = new List<MuriStarterDatasetItem>();
            return this;
        }

        public MuriStarterDataset CreateTrials() {
            Trials = new List<MuriStarterDatasetItem>();

            TrialsHard = new List<MuriStarterDatasetItem>();

            List<MuriStarterDatasetItem> tempTrialList = new List<MuriStarterDatasetItem>();

            // This reads the shared TaskConfig. _algorithm stays null unless CreateTrials runs, so
            // Algorithm is null for datasets built only with CreateZeroTrials.
            _algorithm = config.TaskConfig.difficultyAlgorithm;
            _algorithm.Initialize();

            for (int i = 0; i < numTrials; i++) {
                // Unity's integer Random.Range excludes its max. Choices therefore fall in 50 to
                // 129, and the stimulus number falls in 50 to 102 before the suffix is appended.
                // correctResponse is 1 or 2 with roughly even odds.
                MuriStarterDatasetItem trial = new MuriStarterDatasetItem() {
                    choiceA = Random.Range(50, 130).ToString(),
                    choiceB = Random.Range(50, 130).ToString(),
                    stimulus = Random.Range(50, 103).ToString() + "??",
                    correctResponse = Random.value < 0.5f ? 1 : 2
                };

                MuriStarterDatasetItem trialHard = new MuriStarterDatasetItem() {
                    choiceA = Random.Range(50, 130).ToString(),
                    choiceB = Random.Range(50, 130).ToString(),
                    stimulus = Random.Range(50, 103).ToString() + "??",
                    correctResponse = Random.value < 0.5f ? 1 : 2
                };

                tempTrialList.Add(trial);
                TrialsHard.Add(trialHard);
            }

            // Trials is filled only here, from the temporary list, in the order the selector
            // picks.
            OrderTrials(tempTrialList);

            return this;
        }

        public MuriStarterDataset CreateEvaluator() {
            _evaluator = new MuriStarterTrialEvaluator();
            return this;
        }

        private void OrderTrials(List<MuriStarterDatasetItem> trialList)  {
            IItemSelector itemSelector = config.TaskConfig.itemSelector;
            itemSelector.Initialize();

            for (int i = 0; i < numTrials; i++) {
                // The selector may return the same index more than once. In that case the same
                // item object appears repeatedly in Trials.
                int index = itemSelector.GetNextItem();
                // Index should always be valid if the IItemSelector is working well. If it doesn't return a
                // valid value, then clamp it here (so it may be NOT aligned with what the algorithm thinks,
                // but at least, it wouldn't crash the game).
                if (index >= numTrials) {
                    Debug.LogError($"Item Selector returned index ({index}) greater than number of options in " +
                                      $"generated trials ({numTrials})! Clamping it...");
                    // With five items, an index of 7 becomes 4, the last item.
                    index = numTrials - 1;
                }
                Trials.Add(trialList[index]);
            }
        }
    }
}
