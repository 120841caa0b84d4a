/*
 * Creates the mixed_remedial dataset the same way. Its id is the same string that
 * EFMatRuleSwitchRemedialTaskBuilder passes to DatasetWithKey.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetMixedRemedial : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "mixed_remedial";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
