/*
 * Settings for the response feedback view: the stimulus delegate, timing for square linger and
 * feedback end, and the callback run at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanResponseFeedbackViewConfig : ITaskViewConfig
    {
        public ICoreSpanResponseViewDelegate stimView;
        public CoreSpanTimingConfig timingConfig;
        public System.Action done;
    }
}
