/*
 * Per-trial settings built by ChegssTask.NextTrialConfig and read by the sequence controllers for
 * item and timing values.
 */
using CoreSequence;
using TaskPattern;

namespace Chegss {
    public class ChegssTaskTrialConfig: ITaskTrialConfig, ISingleCorrectResponseProvider<string> {
        public ChegssItemConfig itemConfig;
        public ChegssTimingConfig timingConfig;

        public string CorrectResponse { get; set; }
        public bool CorrectTimeOut { get; set; }
    }
}
