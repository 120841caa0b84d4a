/*
 * Per-trial stimulus settings: the timing config and a cue time (default 0.5), which the task
 * copies from its own config.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyStimulusViewConfig : ITaskViewConfig
    {
        public EFMatCongruencyTimingConfig timingConfig;
        public float cueTime = 0.5f;
	}
}
