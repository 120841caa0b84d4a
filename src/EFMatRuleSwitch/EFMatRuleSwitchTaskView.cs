/*
 * Adds nothing to the congruency task view; it exists as a separate rule-switch type.
 */
using TaskPattern;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTaskView : EFMatCongruencyTaskView
    {
    }
}
