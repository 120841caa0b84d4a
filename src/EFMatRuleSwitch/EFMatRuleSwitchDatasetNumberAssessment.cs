/*
 * Builds the number assessment dataset. "Number" mode and PracticeSize 20 are assigned before
 * GenerateLetterNumberSequence runs, and Count records how many trials it produced.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetNumberAssessment : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "number_assessment";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			LetterOrNumber = "Number";
			PracticeSize = 20;
			Trials.AddRange(GenerateLetterNumberSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
