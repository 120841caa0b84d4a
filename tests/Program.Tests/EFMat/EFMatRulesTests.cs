/*
 * Generates a rule-switch trial list and checks its makeup: 24 trials split evenly by problem type
 * and by trial type, with LongestRun bounding how many neighbours in a row share a problem type,
 * shape or colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SequenceGeneratorAlgorithm;
using Xunit;
using Item = EFMatCongruency.EFMatCongruencyDatasetItem;

namespace Program.Tests.EFMat
{
    /// <summary>The rule-switch trial lists the EFMat rule-switch task runs on.</summary>
    [Collection("Unity frame loop")]
    public class EFMatRulesTests
    {
        [Fact]
        public void MixedRuleSwitchListHoldsEverySetAndKeepsTheRepeatLimits()
        {
            var generator = new RuleSwitchSequenceGenerator(3);
            generator.SetRestrictions(2, 3, 3);
            var list = generator.GenerateStimList();

            Assert.Equal(24, list.Count);
            Assert.Equal(12, list.Count(i => i.problemType == Item.ProblemType.Color));
            Assert.Equal(12, list.Count(i => i.trialType == Item.TrialType.Congruent));
            Assert.True(LongestRun(list, i => (int)i.problemType) <= 2);
            Assert.True(LongestRun(list, i => (int)i.stimShape) <= 3);
            Assert.True(LongestRun(list, i => (int)i.stimColor) <= 3);
        }

        /// <summary>
        /// Finds the longest stretch of adjacent items with equal keys: keys 0, 0, 1 give runs 1,
        /// 2, 1, so 2. An empty list gives 0.
        /// </summary>
        private static int LongestRun(List<Item> list, Func<Item, int> key)
        {
            int longest = 0, run = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // The first item starts a run of 1, and so does any item whose key differs from
                // its neighbour's.
                run = i > 0 && key(list[i]) == key(list[i - 1]) ? run + 1 : 1;
                longest = Math.Max(longest, run);
            }
            return longest;
        }
    }
}
