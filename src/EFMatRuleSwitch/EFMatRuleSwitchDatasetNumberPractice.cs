/*
 * Builds the number practice dataset with "Number" mode and PracticeSize 2, both set before the
 * GenerateLetterNumberSequence call, and returns itself after caching Count.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetNumberPractice : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
            DatasetId = "number_practice";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			LetterOrNumber = "Number";
			PracticeSize = 2;
			Trials.AddRange(GenerateLetterNumberSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
