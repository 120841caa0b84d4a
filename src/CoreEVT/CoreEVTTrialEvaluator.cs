/*
 * Judges a response correct when it equals the item's correctResponse, logging both values first.
 */
using TaskPattern;
using UnityEngine;

namespace CoreEVT
{
    public class CoreEVTTrialEvaluator : ITrialEvaluator
    {
        public bool Evaluate(CoreEVTDatasetItem trialConfig, string selectedValue)
        {
            Debug.Log($"Config correct response: {trialConfig.correctResponse}");
            Debug.Log($"Selected response: {selectedValue}");
            // Ordinal, case-sensitive equality; a null selection matches only a null
            // correctResponse.
            return trialConfig.correctResponse == selectedValue;
        }
    }
}
