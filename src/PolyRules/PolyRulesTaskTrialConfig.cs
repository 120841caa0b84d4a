using CoreSequence;
using TaskPattern;
using UnityEngine;

namespace PolyRules
{
    public class PolyRulesTaskTrialConfig
        : ITaskTrialConfig, ISingleCorrectResponseProvider<int>
    {
        // this is purely just the configuration for general trials
        public PolyRulesTaskTimingConfig timingConfig;
        
        public int CorrectResponse { get; set; }
        /// <summary>
        /// True when the correct index is negative, so giving no response is correct.
        /// </summary>
        public bool CorrectTimeOut { get; set; }
    }
}
