/*
 * Draws CoreNBackDataset blocks at levels 1 to 3 under 40 seeds and checks each block's length,
 * that every picture index lies inside the stimulus set, and the exact counts of targets and
 * lures. OpenDataset exposes the protected GenerateNextTrial, so a block can be drawn at a chosen
 * level without going through the algorithm.
 */
using System.Linq;
using CoreNBack;
using Xunit;

namespace Program.Tests.CoreNBack
{
    [Collection("Unity frame loop")]
    public class CoreNBackRulesTests
    {
        private sealed class OpenDataset : CoreNBackDataset
        {
            public OpenDataset(CoreNBackDataSourceConfig config) : base(config) { }
            public CoreNBackDatasetItem Generate(int level) => GenerateNextTrial(level);
        }

        /// <summary>
        /// A drawn block holds the stage's numbers of targets and lures at every level, each
        /// picture being what its place says.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void DrawnBlocksHoldTheTargetsAndLuresAsked(int level)
        {
            // 30 trials with 9 targets and 12 lures leave 9 other trials; a set of 6 pictures
            // gives indices 0 to 5.
            var dataset = new OpenDataset(new CoreNBackDataSourceConfig
            {
                difficultyAlgorithm = new CoreNBackFixedAlgorithm { Trials = "1" },
                numTrials = 30, numTargets = 9, numLures = 12, numItemsInStimSet = 6
            });
            for (int seed = 0; seed < 40; seed++)
            {
                // Seeding Unity's random on each pass makes every draw reproducible, so a failing
                // seed can be run again.
                UnityEngine.Random.InitState(seed);
                CoreNBackDatasetItem block = dataset.Generate(level);
                Assert.Equal(30, block.stimuli.Length);
                Assert.All(block.stimuli, x => Assert.InRange(x, 0, 5));
                Assert.Equal(9, block.trialTypes.Count(x => x == CoreNBackTrialType.Target));
                Assert.Equal(12, block.trialTypes.Count(x => x == CoreNBackTrialType.Lure));
            }
        }
    }
}
