/*
 * Per-trial config the sequence controllers read; CorrectTimeOut is true when CorrectResponse is
 * negative.
 */
using CoreSequence;
using TaskPattern;
using UnityEngine;


namespace NewBack2
{
    public class Back2TaskTrialConfig : ITaskTrialConfig, ISingleCorrectResponseProvider<int>
    {
        public Back2ItemConfig itemConfig;
        public Back2TimingConfig timingConfig;
        public int CorrectResponse { get; set; }
        public bool CorrectTimeOut { get; set; }
    }
}
