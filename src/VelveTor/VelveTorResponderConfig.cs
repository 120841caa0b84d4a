/*
 * Carries the timing config whose trialTimeoutTime the VelveTor responder uses as its timeout.
 */
using TaskPattern;
namespace VelveTor
{
    public class VelveTorResponderConfig : GeneralTaskResponderConfig
    {
        public VelveTorTimingConfig timingConfig;
    }
}
