/*
 * Adds feedback durations, timed-out and normal, to the general timing config.
 */
using TaskPattern;

namespace Mot{
    public class MotTimingConfig: GeneralTaskTimingConfig{
        public float timedoutFeedbackTime;
        public float feedbackTime;
    }
}
