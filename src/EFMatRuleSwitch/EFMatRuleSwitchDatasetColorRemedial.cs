/*
 * Prepares the color_remedial dataset the same way. Count is assigned after AddRange, so it holds
 * the size of the filled list.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetColorRemedial : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "color_remedial";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
