using System.Collections.Generic;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase;
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using Algorithm.ValueSource;
using Xunit;
using Block = Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules;

namespace Program.Tests.Algorithms
{
    public class AlgorithmTests
    {
        /// <summary>
        /// Two hits step up by one, one error steps down by one, and the run ends after the given
        /// number of reversals.
        /// </summary>
        private static SimpleStaircaseDifficultyAlgorithm Staircase(int start, int max, int reversals) => new SimpleStaircaseDifficultyAlgorithm
        {
            StartingDifficulty = start, MinimumDifficulty = 1, MaximumDifficulty = max,
            NumHitsToProgress = 2, NumErrorsToRegress = 1, ProgressionStepSize = 1, RegressionStepSize = 1,
            StreakBehavior = new NoStreak(),
            TerminationRule = new ReversalCountTermination { Value = reversals },
            TimeConstraint = new AlgorithmNoTimeConstraint()
        };

        /// <summary>Feeds results (true = correct) and returns the difficulty after each.</summary>
        private static List<int> Run(AdaptiveDifficultyAlgorithmBase algorithm, string results) =>
            results.Select(c => { algorithm.SubmitTrialResult(c == 'C'); return algorithm.Difficulty; }).ToList();

        [Fact]
        public void StaircaseStepsUpAndDownAndEndsOnItsReversalCount()
        {
            var staircase = Staircase(start: 5, max: 10, reversals: 3);
            staircase.Initialize();

            // From 5: hits go 5, 6, 6, 7. The error at 7 is the first reversal, down to 6. The hit
            // at 6 is the second reversal, up to 7.
            Assert.Equal(new[] { 5, 6, 6, 7, 6, 6, 7 }, Run(staircase, "CCCCICC"));
            Assert.False(staircase.IsDone);

            Assert.False(staircase.SubmitTrialResult(false)); // third reversal ends the run
            Assert.True(staircase.IsDone);
            Assert.Equal(6, staircase.Difficulty);
            // The threshold is the mean of the reversal points: 7, 6 and 7.
            Assert.Equal((7 + 6 + 7) / 3.0, staircase.Threshold, 6);
        }

        [Fact]
        public void BlockAccuracyMovesUpAfterAPassedBlockAndEndsOnAFailedOne()
        {
            var algorithm = new BlockAccuracyAlgorithm
            {
                StartingDifficulty = 1, MaximumDifficulty = 3, TrialsPerBlock = 4, MinimumCorrectToAdvance = 3,
                TerminationRule = new Block.FailedBlocksTermination { FailedBlockCount = 1 },
                TimeConstraint = new AlgorithmNoTimeConstraint()
            };
            algorithm.Initialize();

            // A block is four trials. Three of four correct meets the minimum, so the difficulty
            // rises only on the block's last trial.
            Assert.Equal(new[] { 1, 1, 1, 2 }, Run(algorithm, "CICC"));
            Assert.Equal(1.0, algorithm.Threshold);

            // Two of four correct fails the block. The difficulty stays at 2, and one failed block
            // is enough to end the run.
            Run(algorithm, "CIIC");
            Assert.Equal(2, algorithm.Difficulty);
            Assert.Equal(1, algorithm.TotalFailedBlocks);
            Assert.True(algorithm.IsDone);
        }

        [Fact]
        public void AlgorithmValueSourceTranslatesTheDifficultyWithinItsBounds()
        {
            IValueSource source = new AlgorithmValueSource
            {
                Translation = new LinearDifficultyTranslation { BaseValue = 50, StepSize = 2, Minimum = 0, Maximum = 55 }
            };
            var algorithm = new FixedDifficultyAlgorithm { FixedDifficulty = 2 };
            source.SetAlgorithm(algorithm);
            source.Initialize();

            // 50 + 2 × 2 = 54, within 0..55.
            Assert.Equal(54.0, source.Step());
            // Step reads the algorithm's current difficulty on every call.
            algorithm.FixedDifficulty = 5;
            Assert.Equal(55.0, source.Step()); // 60 clamped to the maximum
        }

        [Fact]
        public void ScriptedTranslationRunsItsGetValueFunction()
        {
            IDifficultyTranslation translation = new ScriptedDifficultyTranslation
            {
                ScriptText = "double GetValue(int difficulty)\n{\n    return difficulty * 2.5;\n}"
            };
            translation.Initialize();

            // 4 × 2.5 = 10.
            Assert.Equal(10.0, translation.GetValue(4));
        }

        [Fact]
        public void WithoutReplacementSelectorDrawsEveryCopyBeforeRepeating()
        {
            var selector = new RandomWithoutReplacementItemSelector
            {
                UniqueItems = new RandomWithoutReplacementUniqueItemsByAmount { UniqueItemsCount = 3, AmountOfEach = 2 }
            };
            selector.Initialize();
            // 3 items × 2 copies = 6 draws make one full pass.
            Assert.Equal(6, selector.NaturalCount);

            // The second pass shows the pool refills once every copy has been drawn.
            for (int pass = 0; pass < 2; pass++)
            {
                var drawn = Enumerable.Range(0, 6).Select(_ => selector.GetNextItem()).OrderBy(x => x);
                Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, drawn);
            }
        }

        [Fact]
        public void StaircaseAtItsBoundCountsEachFurtherStepAsAReversal()
        {
            // Only two reversals are allowed: the clamped step is the first and the next hit is
            // the second.
            var staircase = Staircase(start: 9, max: 10, reversals: 2);
            staircase.Initialize();

            Run(staircase, "CC"); // up to the top, a free step
            Assert.False(staircase.IsDone);
            Run(staircase, "CC"); // a step clamped at the bound counts as a reversal
            Assert.Equal(10, staircase.Difficulty);
            Assert.False(staircase.IsDone);
            Assert.False(staircase.SubmitTrialResult(true)); // the hit count stayed, so one more hit steps again
            Assert.True(staircase.IsDone);
        }

        [Fact]
        public void StreakBehavioursGrowTheStepUpToTheirCaps()
        {
            IStreakBehavior linear = new LinearStreak { CorrectIncrement = 3, MaxCorrectIncrement = 5 };
            IStreakBehavior exponential = new ExponentialStreak { CorrectMultiplier = 2, MaxCorrectExponent = 2 };
            IStreakBehavior custom = new CustomStreak { CorrectValues = "0,1,x,4" };

            // 2 + 3 = 5, then 2 + 5 = 7 where the increment hits its cap of 5.
            Assert.Equal(new[] { 2, 5, 7, 7 }, new[] { 1, 2, 3, 4 }.Select(s => linear.GetProgressionStepMagnitude(2, s)));
            // 3 × 2⁰, 3 × 2¹, then 3 × 2² where the exponent hits its cap.
            Assert.Equal(new[] { 3, 6, 12, 12 }, new[] { 1, 2, 3, 4 }.Select(s => exponential.GetProgressionStepMagnitude(3, s)));
            // "x" is dropped, so streak 3 takes 4 (2 + 4 = 6). Streaks past the list keep the last
            // value.
            Assert.Equal(new[] { 2, 3, 6, 6 }, new[] { 1, 2, 3, 5 }.Select(s => custom.GetProgressionStepMagnitude(2, s)));
        }

        [Fact]
        public void SavedStaircaseStateRestoresMidRun()
        {
            var staircase = Staircase(start: 5, max: 10, reversals: 3);
            staircase.Initialize();
            Run(staircase, "CCCCIC");
            // The state is round-tripped through JSON text, not passed as the same object.
            var saved = LightJson.Serialization.JsonReader.Parse(staircase.SerializeState().ToString());

            // A different start proves the difficulty comes from the saved state.
            var restored = Staircase(start: 1, max: 10, reversals: 3);
            restored.Initialize();
            // Full state restores the hit count and reversals too. So "CI" adds the second and
            // third reversals and both runs end together.
            restored.DeserializeState(saved, difficultyStateOnly: false);

            Assert.Equal(staircase.Difficulty, restored.Difficulty);
            Assert.Equal(Run(staircase, "CI"), Run(restored, "CI"));
            Assert.True(restored.IsDone);
        }
    }
}
