/*
 * Per-block timing that ignores blockIndex. Every block gets TimeLimit seconds and SubmitDelay
 * seconds, and each of these has a key property for the editor.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Time limit configuration where every block uses the same time limit and submit delay.
    /// </summary>
    [PropertyChoiceTitle("Fixed time limit")]
    [IntFieldDisplay("TimeLimit", "Time Limit", 60, 0, int.MaxValue, "s")]
    [IntFieldDisplay("SubmitDelay", "Submit Delay", 0, 0, int.MaxValue, "s")]
    public class MatrixReasoningBlockTimeLimitFixed : StimulusPropertyGroup, IMatrixReasoningBlockTimeLimit
    {
        [DisplayInputField("TimeLimit")]
        public int TimeLimit { get; set; }

        [DisplayInputFieldKey("TimeLimit")] 
        public string TimeLimitKey { get; set; }

        [DisplayInputField("SubmitDelay")] 
        public int SubmitDelay { get; set; }

        [DisplayInputFieldKey("SubmitDelay")]
        public string SubmitDelayKey { get; set; }

        /// <summary>
        /// Any index, even a negative one or one past the last block, returns the same value.
        /// </summary>
        public int GetBlockSubmitDelaySeconds(int blockIndex)
        {
            return SubmitDelay;
        }

        public int GetBlockTimeLimitSeconds(int blockIndex)
        {
            return TimeLimit;
        }
    }
}
