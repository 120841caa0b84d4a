/*
 * Adds a feedback time, 2 by default, to the base timing config.
 */
using TaskPattern;
using NewMuri;

namespace MNRead
{
    public class MNReadNewTimingConfig : BaseSquaredTimingConfig
    {
        public float feedbackTime = 2f;
    }
}
