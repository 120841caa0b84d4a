/*
 * Responder types for the task: the responder turns timeouts off, the config adds timing, and the
 * output records timeout and response timing.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using RALNOFEN.Utility;

namespace MatchToSample
{
    public class MatchToSampleResponder : TaskPattern.GeneralTaskResponder
    {
        /// <summary>
        /// Returning false tells the base responder never to time out a trial.
        /// </summary>
        protected override bool CanTimeout()
        {
            return false;
        }
    }

    public class MatchToSampleResponderConfig : TaskPattern.GeneralTaskResponderConfig {
        public MatchToSampleTimingConfig timingConfig;
    }

    public class MatchToSampleResponderOutput : TaskPattern.GeneralTaskResponderOutput
    {
        public bool timedOut;
        public double responseTime;
        public double responseStartTime;
    }
}
