/*
 * Bundles what a Chegss data source needs: timing, the dataset asset, an item selector, an
 * adaptive difficulty algorithm and whether it is used. It also adds an evaluator that scores a
 * response.
 */
using Downloadable;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
using Algorithm.ItemSelector;
using Algorithm.AdaptiveDifficultyAlgorithm;
namespace Chegss
{
    public class ChegssDataSourceConfig : ITaskDataSourceConfig
    {

        public ChegssTimingConfig TimingConfig;
        public bool UseDifficultyAlgorithm { get; set; }
        public IItemSelector ItemSelector { get; set; }
        public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm { get; set; }
        public ChegssDatasetSourceAsset DatasetSourceAsset { get; set; }

    }

    public class ChegssTrialEvaluator : ITrialEvaluator
    {
        public bool Evaluate(ChegssDatasetItem trialConfig, string selectedValue)
        {
            // This is an exact, case-sensitive string comparison, and a null selection matches
            // only a null correct response.
            return (trialConfig.correctResponse == selectedValue);
        }
    }
}
