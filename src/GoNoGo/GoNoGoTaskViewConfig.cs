/*
 * Carries the two termination rule sets and the session timer debug settings that
 * GoNoGoTaskView.DoPresent reads.
 */
using PolyRulesGoNoGo.Shared;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskViewConfig : ITaskViewConfig
    {
        public ITerminationRules TerminationRulesCollectible;
        public ITerminationRules TerminationRulesNav;
        public string sessionTimerKey;
        public bool showDebugInfo;
    }
}
