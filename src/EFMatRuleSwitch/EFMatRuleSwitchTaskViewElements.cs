/*
 * Adds no fields to the congruency task view elements.
 */
using UnityEngine;
using TaskPattern;
using EFMatCongruency;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchTaskViewElements : EFMatCongruencyTaskViewElements
    {
    }
}
