/*
 * Per-trial stimulus settings; the target presenter takes its encode and gap durations from
 * timingConfig, not from the cueTime and betweenCueTime fields here.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace CoreSpan
{
    public class CoreSpanStimulusViewConfig : ITaskViewConfig
    {
        public List<CoreSpanItemConfig> itemConfigs;		//one item per stimulus
        public CoreSpanTimingConfig timingConfig;
        public CoreSpanStimulusSet stimulusSet;
        public float cueTime;
        public float betweenCueTime;
    }
}
