/*
 * Checks that a DifficultyAlgorithmControlledDataset takes each trial's difficulty from its
 * algorithm and stops when its added termination rule fires. Items turns each level into a string,
 * so the returned sequence shows the staircase's steps directly.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase;
using Algorithm.AlgorithmTimeConstraints;
using TaskCore;
using Xunit;

namespace Program.Tests.Core
{
    [Collection("Unity frame loop")]
    public class CoreTests
    {
        /// <summary>A dataset whose items name the difficulty they were made at.</summary>
        private class Items : DifficultyAlgorithmControlledDataset<string>
        {
            public Items(IAdaptiveDifficultyAlgorithm algorithm, IDifficultyAlgorithmAdditionalTermination termination)
                : base(algorithm, termination) { }

            protected override string GenerateNextTrial(int difficultyLevel) => "item" + difficultyLevel;
        }

        /// <summary>
        /// Starts at 3 within 1 to 10 and moves one level up per hit and one down per error. The
        /// reversal limit of 100 and no time constraint keep the algorithm from ending this short
        /// run, so only the extra rule can end it.
        /// </summary>
        private static SimpleStaircaseDifficultyAlgorithm Staircase() => new SimpleStaircaseDifficultyAlgorithm
        {
            StartingDifficulty = 3, MinimumDifficulty = 1, MaximumDifficulty = 10,
            NumHitsToProgress = 1, NumErrorsToRegress = 1, ProgressionStepSize = 1, RegressionStepSize = 1,
            StreakBehavior = new NoStreak(),
            TerminationRule = new ReversalCountTermination { Value = 100 },
            TimeConstraint = new AlgorithmNoTimeConstraint()
        };

        [Fact]
        public void DatasetFollowsTheAlgorithmAndEndsOnItsExtraErrorRule()
        {
            // Ends the set after 2 errors, but only once at least 4 trials have been given.
            var items = new Items(Staircase(), new DifficultyAlgorithmTerminateAfterXErrorsWithMinTrials
            {
                MaxErrorsAllowed = 2, MinTrialsRequired = 4
            });

            Assert.Equal("item3", items.NextTrial(false)); // the first result is ignored
            // A hit moves up one level (3 to 4); each following error moves down one (4 to 3, then
            // 3 to 2).
            Assert.Equal("item4", items.NextTrial(true));
            Assert.Equal("item3", items.NextTrial(false));
            Assert.Equal("item2", items.NextTrial(false)); // two errors, but only three trials given
            Assert.Null(items.NextTrial(true));           // four trials given: the rule ends the set
        }
    }
}
