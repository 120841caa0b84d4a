/*
 * Scores one response tuple against the target trial fixed at construction. The constructor throws
 * ArgumentNullException when the target's problem type is MAX. Evaluate logs both tuples before
 * comparing them.
 */
using System;
using TaskPattern;
using UnityEngine;
using static EFMatCongruency.EFMatCongruencyDatasetItem;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTrialEvaluator : ITrialEvaluator
    {
        readonly (ProblemType, StimShape, StimColor) _targetSequence;

        public EFMatRuleSwitchTrialEvaluator((ProblemType, StimShape, StimColor) targetSequence)
        {
            if (targetSequence.Item1 == ProblemType.MAX)
            {
                throw new ArgumentNullException(nameof(targetSequence));
            }

            _targetSequence = targetSequence;
        }

        public bool Evaluate((ProblemType, StimShape, StimColor) inputSequence)
        {
            Debug.Log($"Problem: {_targetSequence.Item1}, {_targetSequence.Item2}, {_targetSequence.Item3}");
            Debug.Log($"Response: {inputSequence.Item1}, {inputSequence.Item2}, {inputSequence.Item3}");
            // The response's own problem type decides what is compared. For Shape, the type and
            // shape must match the target and color is ignored; for any other type, the type and
            // color must match and shape is ignored.
            if (inputSequence.Item1 == ProblemType.Shape)
            {
                return _targetSequence.Item1 == inputSequence.Item1 && _targetSequence.Item2 == inputSequence.Item2;
            }
            else
            {
                return _targetSequence.Item1 == inputSequence.Item1 && _targetSequence.Item3 == inputSequence.Item3;
            }
        }
    }
}
