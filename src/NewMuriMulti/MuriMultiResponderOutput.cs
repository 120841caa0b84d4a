/*
 * Carries timing and choice data from MuriMultiResponder. The times are Epoch stamps taken by the
 * response view, and responseTime is -1 after a no-response timeout.
 */
using TaskPattern;
using UnityEngine.Assertions;

namespace NewMuriMulti
{
    public class MuriMultiResponderOutput : GeneralTaskResponderOutput
    {
        public bool timedOut;

        public double responseTime;
        public double responseStartTime;
        public double firstResponseTime;
        public double probeResponseStartTime;

        public int firstResponse;
    }
}
