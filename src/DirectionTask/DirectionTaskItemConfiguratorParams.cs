/*
 * Wraps the previous trial's result for UpdateConfiguration; a null result tells the item
 * configurator to begin a new streak.
 */
using TaskPattern;

namespace DirectionTask
{
    public class DirectionTaskItemConfiguratorParams : ITaskItemConfiguratorParams
    {
        public ITaskTrialResult TrialResult { get; private set; }

        public DirectionTaskItemConfiguratorParams(ITaskTrialResult trialResult)
        {
            TrialResult = trialResult;
        }
    }
}
