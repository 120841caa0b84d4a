/*
 * Two durations in seconds for one highlight: how long the text shows, and the blank gap after it.
 */
using UnityEngine;

namespace CoreSpan
{
	public class CoreSpanStimulusItemTiming
    {
        public float cueTime;
        public float betweenCueTime;
    }
}
