/*
 * Builds the letternumber_assessment dataset from GenerateLetterNumberSequence without assigning
 * LetterOrNumber or PracticeSize, so that call uses whatever values this instance already holds.
 */
using System.Collections.Generic;
using UnityEngine;
using EFMatCongruency;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDatasetLetterNumberAssessment : EFMatRuleSwitchDataset
    {
        public override EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
			DatasetId = "letternumber_assessment";
			PreTaskTime = preTaskTime;
			Trials = new List<EFMatCongruencyDatasetItem>();
			Trials.AddRange(GenerateLetterNumberSequence());
            Count = Trials.Count;
			return this;
        }
    }
}
