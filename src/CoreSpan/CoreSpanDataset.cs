using System;
using System.Collections.Generic;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.SequenceType;
using TaskCore;
using TaskPattern;
using UnityEngine;

namespace CoreSpan
{
    /// <summary>
    /// Holds the "practice", "remedial" and "assessment" datasets the builders look up.
    /// </summary>
    public class CoreSpanDataSource : ITaskDataSource
    {
        private CoreSpanDataSourceConfig _config;
        private Dictionary<string, CoreSpanDataset> _datasets;

        public CoreSpanStimulusSet StimulusSet => _config.stimulusSet;

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as CoreSpanDataSourceConfig;
            _datasets = new Dictionary<string, CoreSpanDataset>
            {
                { "practice", new CoreSpanDataset(_config).CreateCustomTrials(_config.customPracticeTrials) },
                { "remedial", new CoreSpanDataset(_config).CreateCustomTrials(_config.customRemedialTrials) },
                { "assessment", new CoreSpanDataset(_config).CreateTrials(_config.sequences) }
            };
        }

        /// <summary>An unknown key logs an error and returns null.</summary>
        public virtual CoreSpanDataset DatasetWithKey(string key)
        {
            if (!_datasets.ContainsKey(key))
            {
                Debug.LogError("[CoreSpanDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
                return null;
            }
            return _datasets[key];
        }
    }

    public class CoreSpanDataSourceConfig : ITaskDataSourceConfig
    {
        public CoreSpanStimulusSet stimulusSet;
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public ISequencesType sequences;
        public string customPracticeTrials;
        public string customRemedialTrials;
    }

    /// <summary>
    /// The letter-number sequences of one phase. Practice and remedial (and an assessment given
    /// fixed sequences) run a fixed list; otherwise each trial draws a sequence as long as the
    /// difficulty algorithm's level, mixing distinct numbers and letters of the stimulus set.
    /// </summary>
    public class CoreSpanDataset : DifficultyAlgorithmControlledDataset<CoreSpanDatasetItem>
    {
        private readonly CoreSpanDataSourceConfig _config;

        public CoreSpanTrialEvaluator Evaluator { get; } = new CoreSpanTrialEvaluator();
        /// <summary>The length of the fixed list; 0 when the sequences are drawn.</summary>
        public int Count { get; private set; }

        public CoreSpanDataset(CoreSpanDataSourceConfig config) : base(config.difficultyAlgorithm)
        {
            _config = config;
        }

        /// <summary>Comma-separated sequences, e.g. "7F3, G5D2", run in that order.</summary>
        public CoreSpanDataset CreateCustomTrials(string sequences)
        {
            return CreateCustomTrials((sequences ?? "").Split(','));
        }

        public CoreSpanDataset CreateTrials(ISequencesType sequences)
        {
            if (sequences is CustomCoreSpanSequencesType custom && custom.Sequences.Count > 0)
            {
                return CreateCustomTrials(custom.Sequences);
            }
            return this;
        }

        private CoreSpanDataset CreateCustomTrials(IEnumerable<string> sequences)
        {
            _customTrials = new Queue<CoreSpanDatasetItem>(sequences
                .Select(x => x.Trim().ToUpperInvariant())
                .Where(x => x.Length > 0)
                .Select(x => new CoreSpanDatasetItem(x)));
            Count = _customTrials.Count;
            return this;
        }

        /// <summary>
        /// A span of 2 or more holds at least one number and one letter; none repeats.
        /// </summary>
        protected override CoreSpanDatasetItem GenerateNextTrial(int difficultyLevel)
        {
            int span = Math.Max(1, difficultyLevel);
            List<char> numbers = Shuffled(_config.stimulusSet.GetNumbersSet());
            List<char> letters = Shuffled(_config.stimulusSet.GetLettersSet());
            int numberCount = span == 1 ? UnityEngine.Random.Range(0, 2) : UnityEngine.Random.Range(1, span);
            numberCount = Math.Min(numberCount, numbers.Count);
            int letterCount = Math.Min(span - numberCount, letters.Count);
            List<char> items = numbers.Take(numberCount).Concat(letters.Take(letterCount)).ToList();
            return new CoreSpanDatasetItem(new string(Shuffled(new string(items.ToArray())).ToArray()));
        }

        private static List<char> Shuffled(string items)
        {
            return items.OrderBy(x => UnityEngine.Random.value).ToList();
        }
    }

    /// <summary>
    /// One trial: the letters and numbers in the order shown. The answer is the numbers in
    /// ascending order, then the letters in alphabetical order.
    /// </summary>
    public class CoreSpanDatasetItem
    {
        public readonly string sequence;

        public CoreSpanDatasetItem(string sequence)
        {
            this.sequence = sequence;
        }

        public int Span => sequence.Length;
        public string CorrectNumbers => new string(sequence.Where(char.IsDigit).OrderBy(x => x).ToArray());
        public string CorrectLetters => new string(sequence.Where(char.IsLetter).OrderBy(x => x).ToArray());
        public string CorrectResponse => CorrectNumbers + CorrectLetters;
    }

    public class CoreSpanTrialEvaluator : ITrialEvaluator
    {
        public bool NumbersCorrect(CoreSpanDatasetItem trial, string response) =>
            new string((response ?? "").Where(char.IsDigit).ToArray()) == trial.CorrectNumbers;

        public bool LettersCorrect(CoreSpanDatasetItem trial, string response) =>
            new string((response ?? "").Where(char.IsLetter).ToArray()) == trial.CorrectLetters;

        public bool Evaluate(CoreSpanDatasetItem trial, string response) =>
            NumbersCorrect(trial, response) && LettersCorrect(trial, response);
    }

    public class CoreSpanItemConfiguratorConfig : ITaskItemConfiguratorConfig
    {
        public CoreSpanDataset dataset;
    }

    /// <summary>
    /// Draws each trial from the dataset (passing on whether the last answer was right) and lays
    /// its characters out as the items shown, one after another.
    /// </summary>
    public class CoreSpanItemConfigurator : ITaskItemConfigurator
    {
        private CoreSpanItemConfiguratorConfig Config;
        public CoreSpanDatasetItem Trial { get; private set; }
        public CoreSpanDatasetTrialItemsSetConfig Stim { get; private set; }

        public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config)
        {
            Config = config as CoreSpanItemConfiguratorConfig;
            return this;
        }

        public void UpdateConfiguration(ITaskItemConfiguratorParams configuratorParams)
        {
            bool previousCorrect = true;
            var p = configuratorParams as GeneralTaskItemConfiguratorParams;
            if (p?.trialResult != null)
            {
                previousCorrect = ((CoreSpanTaskTrialResult)p.trialResult).isCorrect;
            }

            Trial = Config.dataset.NextTrial(previousCorrect);
            Stim = Trial == null ? null : new CoreSpanDatasetTrialItemsSetConfig
            {
                itemConfigs = Trial.sequence.Select((c, i) => new CoreSpanItemConfig
                {
                    configuredLetterNumberString = c.ToString(),
                    presentOrder = i
                }).ToList()
            };
        }
    }
}
