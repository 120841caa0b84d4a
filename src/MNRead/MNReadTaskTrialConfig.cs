/*
 * Per-trial settings for an MNRead trial: the item to show and its timing, plus the correct
 * response and correct-timeout flag that ISingleCorrectResponseProvider<int> requires.
 */
using CoreSequence;
using TaskPattern;

namespace MNRead
{
    public class MNReadTaskTrialConfig : ITaskTrialConfig, ISingleCorrectResponseProvider<int>
    {
        public MNReadItemConfig itemConfig;
        public GeneralTaskTimingConfig timingConfig;

        public int CorrectResponse { get; set; }

        public bool CorrectTimeOut { get; set; }
    }
}
