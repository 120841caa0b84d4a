/*
 * Response output that adds a response time, stored as a double, to the general output fields.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyResponderOutput : GeneralTaskResponderOutput
    {
        public double responseTime;
    }
}
