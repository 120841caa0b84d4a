/*
 * Holds what the response view and its elements read. That covers the answer labels and their
 * layout, circle geometry offsets, timing, the stimulus duration in seconds, and the assessment
 * info whose testing features decide which feedback is shown.
 */
using Stimuli;
using Stimuli.BKBSentences;

namespace VoiceTask
{
    public class VoiceTaskResponseViewConfig : TaskResponseViewConfig
    {
        public AssessmentInfo AssessmentInfo { get; private set; }
        
        public string[] responses;
        public Layout layout;
        public float startRotation;
        public float circleOffset;
        public float sizeOffset;
        public float itemRotation;
        public VoiceTaskTimingConfig TimingConfig;
        public double StimulusDuration;

        public VoiceTaskResponseViewConfig(VoiceTaskTimingConfig timingConfig, AssessmentInfo assessmentInfo)
        {
            TimingConfig = timingConfig;
            AssessmentInfo = assessmentInfo;
        }
    }
}
