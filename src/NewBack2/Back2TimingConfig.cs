/*
 * Trial timing in seconds; the sequence controller reads itiDuration and fixedStimDuration here,
 * and the response view reads feedbackDuration.
 */
using NewMuri;
using TaskPattern;

namespace NewBack2
{
    public class Back2TimingConfig : GeneralTaskTimingConfig
    {
        public float itiDuration = 1.0f;
        public float stimDisplayTime = 2.0f;
        public float responseTimeOutTime = 8.0f;

        public float feedbackDuration = 0.5f;
        public float noResponseRequiredTimeOutTime = 2.0f;
        public bool fixedStimDuration = true;
    }
}
