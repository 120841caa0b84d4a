/*
 * Adds a timeout flag and response timing fields to the general responder output.
 */
using UnityEngine;


namespace CoreGilt {
    public class CoreGiltResponderOutput : TaskPattern.GeneralTaskResponderOutput {
        public bool timedOut;
        public double responseTime;
        public double responseStartTime;
    }
}
