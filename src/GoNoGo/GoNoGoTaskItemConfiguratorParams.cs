/*
 * Carries the previous trial's result into the item configurator, whose dataset uses it to pick
 * the next trial; the result is fixed at construction.
 */
using GoNoGo;
using PolyRules;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskItemConfiguratorParams : ITaskItemConfiguratorParams
    {
        /// <summary>
        /// The result of the previous trial.
        /// </summary>
        public GoNoGoTaskTrialResult TrialResult { get; private set; }



        public GoNoGoTaskItemConfiguratorParams(GoNoGoTaskTrialResult trialResult)
        {
            TrialResult = trialResult;
        }
    }
}
