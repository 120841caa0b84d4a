/*
 * Builds the shape_assessment dataset, the key EFMatRuleSwitchShapeAssessmentTaskBuilder requests.
 * It fills a new Trials list from GenerateSequence and caches its size in Count.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetShapeAssessment : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "shape_assessment";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
