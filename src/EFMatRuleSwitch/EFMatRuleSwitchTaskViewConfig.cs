/*
 * An empty view config type used as the rule-switch task's view config.
 */
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTaskViewConfig : ITaskViewConfig
    {
    }
}
