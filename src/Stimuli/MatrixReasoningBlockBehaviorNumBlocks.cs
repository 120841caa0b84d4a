/*
 * Block behavior that splits the trials into Value nearly equal blocks, each using the selected
 * time-limit setting.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyChoiceTitle("Fixed number of blocks")]
    [IntFieldDisplay("Value", "Number of Blocks", 3, 1, int.MaxValue, "")]
    public class MatrixReasoningBlockBehaviorNumBlocks : SimpleValueStore<int>, IMatrixReasoningBlockBehavior
    {
        /// <summary>
        /// Time limit configuration for each block.
        /// Choose the time-limit behavior that best matches how fixed block durations should be defined.
        /// </summary>
        [AppendSelection(
            typeof(MatrixReasoningBlockTimeLimitNone),
            typeof(MatrixReasoningBlockTimeLimitFixed),
            typeof(MatrixReasoningBlockTimeLimitList)
        )]
        public IMatrixReasoningBlockTimeLimit BlockTimeLimit { get; set; }

        public bool IsBlockBased => true;

        public int GetBlockSize(int blockIndex, int trialCount)
        {
            // Earlier blocks absorb the remainder. For example, 10 trials in 3 blocks gives a base
            // of 3 and a remainder of 1, so the sizes are 4, 3, 3. A Value of 0 throws
            // DivideByZeroException. Indexes past the last block are not rejected and return
            // baseSize.
            var baseSize = trialCount / Value;
            var rem = trialCount % Value;

            if (blockIndex < rem)
            {
                return baseSize + 1;
            }

            return baseSize;
        }

        public IMatrixReasoningBlockTimeLimit GetBlockTimeLimit()
        {
            return BlockTimeLimit;
        }
    }
}
