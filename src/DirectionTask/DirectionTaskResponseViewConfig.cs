/*
 * Per-trial settings for the response view, fixed at construction and built by DirectionTask from
 * the task config. They cover the input and direction modes, the timing for the inter-trial wait,
 * and the assessment info whose testing features switch feedback on or off.
 */
using TaskPattern;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskResponseViewConfig : TaskResponseViewConfig
    {
        
        public Input.InputMode InputMode { get; private set; }
        public Input.DirectionMode DirectionMode { get; private set; }
        
        public DirectionTaskTimingConfig TimingConfig { get; private set; }
        
        public Stimuli.AssessmentInfo AssessmentInfo { get; private set; }
        
        public DirectionTaskResponseViewConfig(Input.InputMode inputMode, Input.DirectionMode directionMode, DirectionTaskTimingConfig timingConfig, Stimuli.AssessmentInfo assessmentInfo)
        {
            InputMode = inputMode;
            DirectionMode = directionMode;
            TimingConfig = timingConfig;
            AssessmentInfo = assessmentInfo;
        }
    }

}
