/*
 * Responder settings, adding the timing values that supply the trial timeout length.
 */
using TaskPattern;

namespace Mot
{
    public class MotResponderConfig : GeneralTaskResponderConfig
    {
        public MotTimingConfig timingConfig;
    }
}
