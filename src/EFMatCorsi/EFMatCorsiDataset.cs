using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>Block indices in the order they are shown, e.g. 3, 0, 5.</summary>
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

        /// <summary>The trial at index, or null past the end.</summary>
        public EFMatCorsiDatasetItem SelectTrial(int index)
        {
            if (index < 0 || index >= Count) return null;

            var trial = Trials[index];
            Evaluator = new EFMatCorsiTrialEvaluator(trial.targetSequence.ToArray());
            return trial;
        }
    }

    /// <summary>Where a Corsi task's datasets come from.</summary>
    public class EFMatCorsiDataSource : ITaskDataSource
    {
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
