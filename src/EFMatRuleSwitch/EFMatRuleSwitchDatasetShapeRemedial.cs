/*
 * Builds the shape_remedial dataset, the key EFMatRuleSwitchRemedialShapesTaskBuilder requests. It
 * fills a new Trials list from GenerateSequence and caches Count afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetShapeRemedial : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
            DatasetId = "shape_remedial";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
