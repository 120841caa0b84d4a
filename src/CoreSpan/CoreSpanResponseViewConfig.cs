/*
 * Settings for the response view: timing, the trial's item configs that GetSequence reads, and the
 * backspace limit passed to the keyboard.
 */
using UnityEngine;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanResponseViewConfig : ITaskViewConfig
    {
		public CoreSpanTimingConfig timingConfig;
        public CoreSpanDatasetTrialItemsSetConfig itemConfig;
        public int responseBackSpaceLimit;
    }
}
