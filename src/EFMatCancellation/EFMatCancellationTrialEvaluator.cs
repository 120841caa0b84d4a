/*
 * Scores a cancellation trial by comparing a response sequence with a stored target sequence.
 * Evaluate requires the exact sequence in order, while GetHits, GetMisses and GetFalseAlarms
 * compare as sets, so repeated values count once and order does not matter. The constructor keeps
 * the given arrays by reference, and the getters return those same arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EFMatCancellation
{
    public class EFMatCancellationTrialEvaluator : TaskPattern.ITrialEvaluator
    {
        private readonly int[] _targetSequence;
        private readonly int[] _stimSequence;

        /// <summary>
        /// targetSequence must not be null, but stimSequence is stored as given, null included.
        /// </summary>
        public EFMatCancellationTrialEvaluator(int[] stimSequence, int[] targetSequence)
        {
            if (targetSequence == null)
            {
                throw new ArgumentNullException(nameof(targetSequence));
            }

            _targetSequence = targetSequence;
            _stimSequence = stimSequence;
        }

        /// <summary>
        /// Returns true only when the input has the same values in the same order: [2,5] against
        /// [5,2] is false.
        /// </summary>
        public bool Evaluate(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null)
            {
                throw new ArgumentNullException(nameof(inputSequence));
            }

            return _targetSequence.SequenceEqual(inputSequence);
        }
        
        public int[] GetTargetSequence()
        {
            return _targetSequence;
        }
        
        public int[] GetStimSequence()
        {
            return _stimSequence;
        }

        /// <summary>
        /// Intersect yields distinct values, so input [2,2,5] against targets [2,5,7] counts 2
        /// hits.
        /// </summary>
        public int GetHits(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null || inputSequence.Count() == 0)
            {
                return 0;
            }
            else
            {
                return inputSequence.Intersect(_targetSequence).ToList().Count();
            }
        }

        /// <summary>
        /// A null or empty input counts every target entry as missed, duplicates included.
        /// Otherwise Except counts the distinct targets absent from the input: [2,5,7] against [2]
        /// gives 2.
        /// </summary>
        public int GetMisses(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null || inputSequence.Count() == 0)
            {
                return _targetSequence.Count();
            }
            else
            {
                return (_targetSequence.Except(inputSequence).ToList()).Count();
            }
        }

        /// <summary>
        /// Counts the distinct input values that are not targets: [2,9,9] against [2,5,7] gives 1.
        /// </summary>
        public int GetFalseAlarms(IEnumerable<int> inputSequence)
        {
            if (inputSequence == null || inputSequence.Count() == 0)
            {
                return 0;
            }
            else
            {
                return (inputSequence.Except(_targetSequence).ToList()).Count();
            }
        }
    }
}
