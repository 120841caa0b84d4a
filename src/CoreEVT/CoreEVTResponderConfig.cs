using CoreSequence;using CoreSimpleStimulusResponse;
using TaskPattern;
using UnityEngine;

namespace CoreEVT
{
    /// <summary>
    /// Config for the CoreEVT responder.
    /// </summary>
    public class CoreEVTResponderConfig : GeneralTaskResponderConfig
    {
        /// <summary>
        /// Carries the CoreEVT timing values alongside the general responder settings.
        /// </summary>
        public CoreEVTTimingConfig timingConfig;
    }
}
