/*
 * Turns the dataset source asset into a difficulty-algorithm-controlled dataset. The base class
 * calls GenerateNextTrial, which picks a raw trial either by difficulty or by an index from the
 * item selector. It then resolves the trial's stimulus and response set into a CoreEVTDatasetItem.
 * When either lookup fails, it returns null. Each successful item also replaces the Evaluator with
 * a new instance.
 */
using System;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ItemSelector;
using LightJson;
using TaskCore;
using Random = UnityEngine.Random;

namespace CoreEVT
{
    public class CoreEVTDataset : DifficultyAlgorithmControlledDataset<CoreEVTDatasetItem>
    {
        private readonly CoreEVTDatasetConfig config;
        private IItemSelector itemSelector;
        public CoreEVTTrialEvaluator Evaluator { get; private set; }
        /// <summary>
        /// Read straight from the source asset's trial list, so it is valid only after that asset's
        /// Initialize has run.
        /// </summary>
        public int NumTrials => config.DataSetSourceAsset.NumTrials;
        
        public CoreEVTDataset(CoreEVTDatasetConfig config)
            : base(config.DifficultyAlgorithm, null, default(JsonValue))
        {
            this.config = config;
            itemSelector = config.ItemSelector;
            // The selector is initialized once per dataset instance; the selector object comes
            // from the config and may be shared with other datasets.
            itemSelector.Initialize();

        }

        /// <summary>
        /// Returns this so the call can be chained.
        /// </summary>
        public CoreEVTDataset  CreateEvaluator()
        {
            Evaluator = new CoreEVTTrialEvaluator();
            return this;
        }
        
        protected override CoreEVTDatasetItem GenerateNextTrial(int difficultyLevel)
        {
            // The difficulty comes from the algorithm's current Difficulty, not from the
            // difficultyLevel argument.
            var difficulty = Algorithm.Difficulty;
            CoreEVTJsonTrial trial = null;

            if (config.UseDifficultyAlgorithm)
            {
                trial = config.DataSetSourceAsset.GetNextShuffledTrialAtDifficulty(difficulty);
            }
            else
            {
                // The selector yields an index into the asset's trial list; GetTrialByIndex
                // indexes a List, so a value outside [0, NumTrials) throws.
                var trialIndex = itemSelector.GetNextItem();
                trial = config.DataSetSourceAsset.GetTrialByIndex(trialIndex);
            }

            // Lookup is by id and yields null for an unknown id; the item is then abandoned and
            // null is returned to the caller.
            var stim = config.DataSetSourceAsset.GetStimuli(trial.stimulusId);
            if (stim == null)
            {
                UnityEngine.Debug.Log($"No stimulus for difficulty {difficulty}!");
                return null;
            }
            
            // Response set ids are not checked when the asset loads, so this is the first place a
            // bad responseSetId shows up.
            var choices = config.DataSetSourceAsset.GetChoices(trial.responseSetId);
            if (choices == null)
            {
                UnityEngine.Debug.Log("No response for stimulus " + stim.id);
                return null;
            }
            // The expected answer is the stimulus's stimType, which the evaluator compares with
            // the selected value.
            var item = new CoreEVTDatasetItem
            {
                stimulus = stim,
                choices = choices,
                correctResponse = stim.stimType
            };

            CreateEvaluator();

            return item;
        }

    }
}
