/*
 * Judges a response by comparing the selected index with the trial's shuffled correctIndex; with
 * correctIndex 2, only Evaluate(2) returns true.
 */
using UnityEngine;

namespace ForagingTask
{
    public class ForagingTaskTrialEvaluator : TaskPattern.ITrialEvaluator
    {
        private readonly ForagingTaskDatasetItem _trial;

        public ForagingTaskTrialEvaluator(ForagingTaskDatasetItem trial)
        {
            _trial = trial;
        }

        public bool Evaluate(int selectedPath)
        {
            return selectedPath == _trial.correctIndex;
        }
    }
}
