using TaskPattern;
using UnityEngine;

namespace CoreEVT
{
    /// <summary>
    /// GeneralTaskResponder output for the CoreEVT.
    /// </summary>
    public class CoreEVTResponderOutput : GeneralTaskResponderOutput
    {
        /// <summary>
        /// Defaults to false, so an output that is never filled reads as not timed out.
        /// </summary>
        public bool timedOut = false;
        public double responseTime;
        public double responseStartTime;
    }
}
