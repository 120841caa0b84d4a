/*
 * Block behavior whose sizes come from a comma-separated string, one entry per block, with a
 * separately chosen time-limit setting. GetBlockSize ignores trialCount and splits the string
 * again on every call.
 */
using System;
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyChoiceTitle("Block size list")]
    [StringFieldDisplay("Value", "Block Sizes (comma-separated)", "5,5,5")]
    public class MatrixReasoningBlockBehaviorList : SimpleValueStore<string>, IMatrixReasoningBlockBehavior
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

        /// <summary>
        /// Example: for Value "5, 7,5", blockIndex 1 gives 7 after trimming. Index 3 throws
        /// IndexOutOfRangeException, and an entry like "x" throws FormatException. The sizes need
        /// not add up to trialCount.
        /// </summary>
        public int GetBlockSize(int blockIndex, int trialCount)
        {
            var blockSizes = Value.Split(',');

            if (blockIndex < 0 || blockIndex >= blockSizes.Length)
            {
                throw new IndexOutOfRangeException(
                    string.Format("Block index {0} is out of range for block size list.", blockIndex)
                );
            }

            if (int.TryParse(blockSizes[blockIndex].Trim(), out var size))
            {
                return size;
            }

            throw new FormatException("Invalid block size value: " + blockSizes[blockIndex]);
        }

        public IMatrixReasoningBlockTimeLimit GetBlockTimeLimit()
        {
            return BlockTimeLimit;
        }
    }
}
