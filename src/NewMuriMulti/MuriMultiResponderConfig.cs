/*
 * Gives the responder the timing values it reads trialTimeoutTime from.
 */
using TaskPattern;

namespace NewMuriMulti
{
    public class MuriMultiResponderConfig : GeneralTaskResponderConfig
    {
        public MuriMultiTimingConfig timingConfig;
    }
}
