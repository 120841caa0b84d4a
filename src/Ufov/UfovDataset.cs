/*
 * Supplies trials for one task, either from a queue of fixed trials or by drawing random ones
 * until the difficulty algorithm reports it is done. The builder-style methods return the same
 * instance, so the data source can chain creation, custom trials and evaluator in one expression.
 */
using Algorithm;
using TaskCore;
using UnityEngine;
using System.Collections.Generic;

namespace Ufov
{
    public class UfovDataset : DifficultyAlgorithmControlledDataset<UfovDatasetItem>
    {
        protected UfovDataSourceConfig _config;
        public int Count { get; protected set; }
        public List<UfovDatasetItem> Trials { get; protected set; }

        public UfovDataset(UfovDataSourceConfig config) : base(config.difficultyAlgorithm, config.difficultyAlgorithmAdditionalTermination)
        {
            _config = config;
        }
        
        public UfovDataset CreateTrials()
        {
            return this;
        }

        public UfovDataset CreateCustomTrials(List<int> customPresentationDurationMs, List<int> customFocus, List<int> customSpoke)
        {
            // The three lists are read in parallel by index. The focus and spoke lists must
            // therefore be at least as long as the duration list, and each focus must be a valid
            // index into the configured foci.
            _customTrials = new Queue<UfovDatasetItem>();
            for (var i=0; i<customPresentationDurationMs.Count; i++)
            {
                _customTrials.Enqueue(CreateCustomItem(customPresentationDurationMs[i], customFocus[i], customSpoke[i]));
            }
            return this;
        }

        private UfovDatasetItem CreateCustomItem(int presentationDurationMs, int focus, int spoke)
        {
            Debug.Log(presentationDurationMs);
            Debug.Log(focus);
            Debug.Log(spoke);
            return new UfovDatasetItem
            {
                targetSpokeNumber = spoke,
                presentationDurationMs = presentationDurationMs,
                focusIndex = focus,
                focus = _config.foci[focus]
            };
        }

        protected override UfovDatasetItem GenerateNextTrial(int difficultyLevel)
        {
            if (Algorithm.IsDone)
            {
                Debug.Log($"Algorithm is done, no more trials to generate.");
                return null;
            }
	        // Integer Random.Range excludes its upper bound, so with two foci and eight spokes the
	        // focus is 0 or 1 and the spoke is 0 to 7.
	        int focus = Random.Range(0, _config.foci.Length);
	        return new UfovDatasetItem()
	        {
				targetSpokeNumber = UnityEngine.Random.Range(0, _config.numSpokes),
				presentationDurationMs = (int)_config.presentationDuration.Step(),
				focusIndex = focus,
				focus = _config.foci[focus]
	        };
        }

        public UfovTrialEvaluator Evaluator { get; private set; }

        public UfovDataset CreateEvaluator()
        {
            Evaluator = new UfovTrialEvaluator();
            return this;
        }
    }

    public class UfovDatasetItem
    {
        public string focus;
        public int focusIndex;
        public int targetSpokeNumber;
        public int presentationDurationMs;
    }
}
