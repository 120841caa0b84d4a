/*
 * A trial object reused across trials, carrying a counter that NextTrial increments.
 */
using TaskPattern;
using UnityEngine;

namespace PolyRules
{
    public class PolyRulesTaskTrial
        : GeneralTaskTrial
    {
        public int TrialNumber { get; set; }
    }
}
