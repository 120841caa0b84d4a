/*
 * Checks the sequence generator of CoreSpanDataset through a subclass that exposes
 * GenerateNextTrial, drawing sequences for levels 2, 5 and 9 under each of 30 Random seeds. Each
 * sequence must match its level in length, repeat no character, hold at least one digit and one
 * letter, and leave out the stimulus set's excluded letters and the digit zero.
 */
using System.Linq;
using CoreSpan;
using UnityEngine;
using Xunit;

namespace Program.Tests.CoreSpan
{
    [Collection("Unity frame loop")]
    public class CoreSpanRulesTests
    {
        /// <summary>
        /// This subclass exists only so the test can call GenerateNextTrial directly, and it passes
        /// the config through unchanged.
        /// </summary>
        private sealed class OpenDataset : CoreSpanDataset
        {
            public OpenDataset(CoreSpanDataSourceConfig config) : base(config) { }
            public CoreSpanDatasetItem Generate(int level) => GenerateNextTrial(level);
        }

        /// <summary>
        /// A drawn sequence is as long as the level, mixes numbers and letters, repeats nothing and
        /// leaves out the stimulus set's excluded letters.
        /// </summary>
        [Fact]
        public void DrawnSequencesMixDistinctNumbersAndAllowedLetters()
        {
            var set = ScriptableObject.CreateInstance<CoreSpanStimulusSet>();
            set.excludedLetters = "IOQ";
            var dataset = new OpenDataset(new CoreSpanDataSourceConfig
            {
                stimulusSet = set,
                difficultyAlgorithm = new Stimuli.CoreSpanFixedAlgorithm { Trials = "2" }
            });
            for (int seed = 0; seed < 30; seed++)
            {
                // Resetting Unity's generator makes each seed's three draws repeatable, while the
                // 30 seeds cover many random outcomes.
                Random.InitState(seed);
                foreach (int level in new[] { 2, 5, 9 })
                {
                    string sequence = dataset.Generate(level).sequence;
                    Assert.Equal(level, sequence.Length);
                    Assert.Equal(level, sequence.Distinct().Count());
                    Assert.Contains(sequence, char.IsDigit);
                    Assert.Contains(sequence, char.IsLetter);
                    // The digit '0' is checked along with the excluded letters, so the generator
                    // must never draw it either.
                    Assert.DoesNotContain(sequence, x => "IOQ0".Contains(x));
                }
            }
        }
    }
}
