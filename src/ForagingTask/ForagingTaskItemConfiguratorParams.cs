/*
 * Wraps the previous trial's result for UpdateConfiguration; a null result makes the configurator
 * start a new streak.
 */
using UnityEngine;
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskItemConfiguratorParams : ITaskItemConfiguratorParams
    {
        public ITaskTrialResult TrialResult { get; private set; }

        public ForagingTaskItemConfiguratorParams(ITaskTrialResult trialResult)
        {
            TrialResult = trialResult;
        }
    }
}
