/*
 * Per-block timing read from two comma-separated strings, one for time limits and one for submit
 * delays, both indexed by block. Each getter splits its string on every call, trims the selected
 * entry and parses it as whole seconds. The two lists are independent, and their lengths can
 * differ.
 */
using System;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Time limit configuration where each block uses a corresponding value from a comma-separated list.
    /// </summary>
    [PropertyChoiceTitle("Time limit list")]
    [StringFieldDisplay("TimeLimits", "Time Limits (comma-separated, seconds)", "60,60,60")]
    [StringFieldDisplay("SubmitDelays", "Submit Delays (comma-separated, seconds)", "0,0,0")]
    public class MatrixReasoningBlockTimeLimitList : StimulusPropertyGroup, IMatrixReasoningBlockTimeLimit
    {
        [DisplayInputField("TimeLimits")]
        public string TimeLimits { get; set; }

        [DisplayInputFieldKey("TimeLimits")]
        public string TimeLimitsKey { get; set; }

        [DisplayInputField("SubmitDelays")]
        public string SubmitDelays { get; set; }

        [DisplayInputFieldKey("SubmitDelays")]
        public string SubmitDelaysKey { get; set; }

        public int GetBlockSubmitDelaySeconds(int blockIndex)
        {
            // Example: SubmitDelays "0, 5" gives 5 for index 1. Index 2 throws
            // IndexOutOfRangeException, and a non-integer entry throws FormatException.
            var submitDelayStrings = SubmitDelays.Split(',');

            if (blockIndex < 0 || blockIndex >= submitDelayStrings.Length)
            {
                throw new IndexOutOfRangeException(
                    string.Format("Block index {0} is out of range for submit delay list.", blockIndex)
                );
            }

            if (int.TryParse(submitDelayStrings[blockIndex].Trim(), out var submitDelaySeconds))
            {
                return submitDelaySeconds;
            }

            throw new FormatException("Invalid submit delay value: " + submitDelayStrings[blockIndex]);
        }

        public int GetBlockTimeLimitSeconds(int blockIndex)
        {
            // Follows the same rules as the submit delays, but reads TimeLimits. If the string is
            // null, Split throws NullReferenceException.
            var timeLimitStrings = TimeLimits.Split(',');

            if (blockIndex < 0 || blockIndex >= timeLimitStrings.Length)
            {
                throw new IndexOutOfRangeException(
                    string.Format("Block index {0} is out of range for time limit list.", blockIndex)
                );
            }

            if (int.TryParse(timeLimitStrings[blockIndex].Trim(), out var timeLimitSeconds))
            {
                return timeLimitSeconds;
            }

            throw new FormatException("Invalid time limit value: " + timeLimitStrings[blockIndex]);
        }
    }
}
