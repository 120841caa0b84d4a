/*
 * Adds a timeout flag and the response times to the general responder output. The responder sets
 * responseTime to -1 when the trial timed out.
 */
using TaskPattern;
using UnityEngine;
namespace VelveTor
{
    public class VelveTorResponderOutput : GeneralTaskResponderOutput
    {
        public bool timedOut;
        public double responseTime;
        public double responseStartTime;
    }
}
