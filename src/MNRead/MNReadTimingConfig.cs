/*
 * Timing settings that add a feedback time, defaulting to 2.0.
 */
using TaskPattern;

namespace MNRead
{
    public class MNReadTimingConfig : GeneralTaskTimingConfig
    {
        public float feedbackTime = 2.0f;
    }
}
