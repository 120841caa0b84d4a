/*
 * Builds the taskOnly dataset requested by EFMatRuleSwitchTaskOnlyTaskBuilder. It fills a new
 * Trials list from GenerateSequence, then caches and logs Count before returning itself.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetTaskOnly : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "taskOnly";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateSequence());
            Count = Trials.Count;
            Debug.Log(Count);
			return this;
        }
    }
}
