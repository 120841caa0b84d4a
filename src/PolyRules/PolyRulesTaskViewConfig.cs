/*
 * Settings for the top-level view: the termination rules for the HUD and the session timer display
 * options.
 */
using PolyRulesGoNoGo.Shared;
using TaskPattern;

namespace PolyRules
{
    public class PolyRulesTaskViewConfig : ITaskViewConfig
    {
        public ITerminationRules TerminationRules;
        public string sessionTimerKey;
        public bool showSessionDebugInfo;
    }
}
