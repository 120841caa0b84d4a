using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Time limit configuration that disables time limits and submit delays.
    /// </summary>
    [PropertyChoiceTitle("No time limit")]
    public class MatrixReasoningBlockTimeLimitNone : StimulusPropertyGroup, IMatrixReasoningBlockTimeLimit
    {
        /// <summary>
        /// Zero for every block means no time limit and no submit delay.
        /// </summary>
        public int GetBlockSubmitDelaySeconds(int blockIndex)
        {
            return 0;
        }

        public int GetBlockTimeLimitSeconds(int blockIndex)
        {
            return 0;
        }
    }
}
