/*
 * Per-item settings: the text to show (null by default) and a cueTime value.
 */
using UnityEngine;
using TaskPattern;

namespace CoreSpan
{
    public class CoreSpanStimulusItemViewConfig : ITaskViewConfig
    {
        public string text = null;
        public float cueTime;
    }
}
