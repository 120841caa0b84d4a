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
            var dataset = new OpenDataset(new CoreNBackDataSourceConfig
            {
                difficultyAlgorithm = new CoreNBackFixedAlgorithm { Trials = "1" },
                numTrials = 30, numTargets = 9, numLures = 12, numItemsInStimSet = 6
            });
            for (int seed = 0; seed < 40; seed++)
            {
                UnityEngine.Random.InitState(seed);
                CoreNBackDatasetItem block = dataset.Generate(level);
                Assert.Equal(30, block.stimuli.Length);
                Assert.All(block.stimuli, x => Assert.InRange(x, 0, 5));
                Assert.Equal(9, block.trialTypes.Count(x => x == CoreNBackTrialType.Target));
                Assert.Equal(12, block.trialTypes.Count(x => x == CoreNBackTrialType.Lure));
            }
        }

        /// <summary>A repeat n back is a target; one a place nearer or further back is a lure.</summary>
        [Fact]
        public void TrialTypesFollowTheLevel()
        {
            var twoBack = new CoreNBackDatasetItem(2, CoreNBackDatasetItem.StimType.Animals, new[] { 0, 1, 0, 0, 2, 2, 3 });
            Assert.Equal(new[] { "NonTarget", "NonTarget", "Target", "Lure", "NonTarget", "Lure", "NonTarget" },
                twoBack.trialTypes.Select(x => x.ToString()));
            var oneBack = new CoreNBackDatasetItem(1, CoreNBackDatasetItem.StimType.Animals, new[] { 0, 0, 1, 0, 2 });
            Assert.Equal(new[] { "NonTarget", "Target", "NonTarget", "Lure", "NonTarget" },
                oneBack.trialTypes.Select(x => x.ToString()));
        }
    }
}
