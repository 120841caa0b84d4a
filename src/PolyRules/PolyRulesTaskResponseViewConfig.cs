/*
 * Per-trial settings for the response view: the answer shapes, the input method, the swap
 * animation timing, and whether this trial swaps the answers.
 */
using TaskPattern;
using UnityEngine;

namespace PolyRules
{
    public class PolyRulesTaskResponseViewConfig : TaskResponseViewConfig
    {
        public PolyRulesTaskViewItemConfig ViewItemConfig;
        
        public PolyRulesInputMethod InputMethod;
        public float SwapDuration;
        public float SwapCurveRadius;
        /// <summary>
        /// True toggles the answers' sides on this trial.
        /// </summary>
        public bool Swap;

    }
}
