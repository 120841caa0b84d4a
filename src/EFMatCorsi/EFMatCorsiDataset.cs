using System;
using System.Collections.Generic;
using System.Linq;
using Algorithm.AdaptiveDifficultyAlgorithm;
using EFMatCongruency;
using EFMatCorsiDistractor;
using RALNOFEN.SequenceType;
using TaskPattern;

namespace EFMatCorsi
{
    /// <summary>
    /// One Corsi trial: the blocks of the board and the order in which the target blocks light up.
    /// </summary>
    public class EFMatCorsiDatasetItem
    {
        public enum StimType
        {
        }

        public int blockCount;
        /// <summary>
        /// Block indices in the order they are shown, e.g. 3, 0, 5.
        /// </summary>
        public List<int> targetSequence = new List<int>();
    }

    /// <summary>
    /// The trials of a Corsi block. SelectTrial makes a trial current; Evaluator then checks
    /// answers against its target sequence.
    /// </summary>
    public class EFMatCorsiDataset : ITaskDataset
    {
        public List<EFMatCorsiDatasetItem> Trials { get; set; } = new List<EFMatCorsiDatasetItem>();
        public int Count => Trials == null ? 0 : Trials.Count;
        public EFMatCorsiTrialEvaluator Evaluator { get; protected set; }

        /// <summary>
        /// The trial at index, or null past the end.
        /// </summary>
        public EFMatCorsiDatasetItem SelectTrial(int index)
        {
            if (index < 0 || index >= Count) return null;

            var trial = Trials[index];
            Evaluator = new EFMatCorsiTrialEvaluator(trial.targetSequence.ToArray());
            return trial;
        }
    }

    public class EFMatCorsiDataSourceConfig : ITaskDataSourceConfig
    {
        /// <summary>
        /// The blocks on the board; a sequence is drawn from 0 to blockCount - 1.
        /// </summary>
        public int blockCount;
        /// <summary>
        /// Comma-separated sequences of block digits, e.g. "02, 314".
        /// </summary>
        public string fixedPracticeTrials;
        public string fixedRemedialTrials;
        public int numTrials;
        public IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public ISequencesType sequencesType;
    }

    /// <summary>
    /// Where a Corsi task's datasets come from: "practice" and "remedial" hold the fixed
    /// sequences of the config; "assessment" holds the custom sequences of sequencesType, or else
    /// up to numTrials sequences drawn at random, each as long as the difficulty algorithm's span
    /// for that trial, no block twice.
    /// </summary>
    public class EFMatCorsiDataSource : ITaskDataSource
    {
        private EFMatCorsiDataSourceConfig _config;
        private Dictionary<string, EFMatCorsiDataset> _datasets = new Dictionary<string, EFMatCorsiDataset>();

        public EFMatCorsiDataSource Configure(EFMatCorsiDataSourceConfig config)
        {
            _config = config;
            _datasets.Clear();
            _datasets["practice"] = Dataset(ParseSequences(config.fixedPracticeTrials));
            _datasets["remedial"] = Dataset(ParseSequences(config.fixedRemedialTrials));
            _datasets["assessment"] = Dataset(AssessmentSequences());
            return this;
        }

        public EFMatCorsiDataset DatasetWithKey(string key)
        {
            return _datasets[key];
        }

        /// <summary>
        /// One left or right distractor trial for each block the dataset's trials show.
        /// </summary>
        public EFMatCorsiDistractorDataset DistractorDatasetFor(EFMatCorsiDataset dataset)
        {
            var trials = new List<EFMatCongruencyDatasetItem>();
            int count = dataset.Trials.Sum(x => x.targetSequence.Count);
            for (int i = 0; i < count; i++)
            {
                trials.Add(new EFMatCongruencyDatasetItem
                {
                    direction = UnityEngine.Random.Range(0, 2) == 0 ? EFMatCongruencyDatasetItem.Direction.Left : EFMatCongruencyDatasetItem.Direction.Right
                });
            }

            var result = new EFMatCorsiDistractorDataset();
            result.SetTrials(trials);
            return result;
        }

        private EFMatCorsiDataset Dataset(List<List<int>> sequences)
        {
            var dataset = new EFMatCorsiDataset();
            foreach (var sequence in sequences)
            {
                dataset.Trials.Add(new EFMatCorsiDatasetItem { blockCount = _config.blockCount, targetSequence = sequence });
            }
            return dataset;
        }

        private List<List<int>> AssessmentSequences()
        {
            if (_config.sequencesType is CustomCoreSpanSequencesType custom && custom.Sequences.Count > 0)
            {
                return ParseSequences(string.Join(",", custom.Sequences));
            }

            var sequences = new List<List<int>>();
            var algorithm = _config.difficultyAlgorithm;
            if (algorithm == null) return sequences;

            algorithm.Initialize();
            while (sequences.Count < _config.numTrials && !algorithm.IsDone)
            {
                sequences.Add(RandomSequence(algorithm.Difficulty));
                algorithm.SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult.Neutral);
            }
            return sequences;
        }

        private List<int> RandomSequence(int span)
        {
            return Enumerable.Range(0, _config.blockCount)
                .OrderBy(x => UnityEngine.Random.value)
                .Take(Math.Min(span, _config.blockCount))
                .ToList();
        }

        private static List<List<int>> ParseSequences(string sequences)
        {
            return (sequences ?? "")
                .Split(',')
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .Select(x => x.Where(char.IsDigit).Select(c => c - '0').ToList())
                .ToList();
        }
    }

    /// <summary>
    /// Checks a tapped sequence against the target sequence: correct only with the same blocks in
    /// the same order.
    /// </summary>
    public class EFMatCorsiTrialEvaluator : ITrialEvaluator
    {
        private readonly int[] _targetSequence;

        public EFMatCorsiTrialEvaluator(int[] targetSequence)
        {
            _targetSequence = targetSequence ?? throw new ArgumentNullException(nameof(targetSequence));
        }

        public bool Evaluate(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null) throw new ArgumentNullException(nameof(inputSequence));
            return _targetSequence.SequenceEqual(inputSequence);
        }

        public int[] GetTargetSequence()
        {
            return _targetSequence;
        }
    }
}
