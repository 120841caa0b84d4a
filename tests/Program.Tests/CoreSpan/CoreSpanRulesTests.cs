using System.Linq;
using CoreSpan;
using UnityEngine;
using Xunit;

namespace Program.Tests.CoreSpan
{
    [Collection("Unity frame loop")]
    public class CoreSpanRulesTests
    {
        private sealed class OpenDataset : CoreSpanDataset
        {
            public OpenDataset(CoreSpanDataSourceConfig config) : base(config) { }
            public CoreSpanDatasetItem Generate(int level) => GenerateNextTrial(level);
        }

        /// <summary>
        /// The answer is the numbers in ascending order, then the letters in alphabetical order;
        /// each half is scored on its own.
        /// </summary>
        [Fact]
        public void AnswersAreScoredAgainstTheSortedNumbersThenLetters()
        {
            var item = new CoreSpanDatasetItem("G5D2");
            var evaluator = new CoreSpanTrialEvaluator();
            Assert.Equal("25DG", item.CorrectResponse);
            Assert.True(evaluator.Evaluate(item, "25DG"));
            Assert.False(evaluator.Evaluate(item, "52DG"));
            Assert.True(evaluator.LettersCorrect(item, "52DG"));
            Assert.False(evaluator.NumbersCorrect(item, "52DG"));
            Assert.False(evaluator.LettersCorrect(item, "25D"));
            Assert.False(evaluator.Evaluate(item, ""));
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
                Random.InitState(seed);
                foreach (int level in new[] { 2, 5, 9 })
                {
                    string sequence = dataset.Generate(level).sequence;
                    Assert.Equal(level, sequence.Length);
                    Assert.Equal(level, sequence.Distinct().Count());
                    Assert.Contains(sequence, char.IsDigit);
                    Assert.Contains(sequence, char.IsLetter);
                    Assert.DoesNotContain(sequence, x => "IOQ0".Contains(x));
                }
            }
        }
    }
}
