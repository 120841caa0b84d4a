/*
 * Block behavior with no blocking: every block size equals trialCount, and the time limit is null.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyChoiceTitle("No blocks")]
    public class MatrixReasoningBlockBehaviorNone : StimulusPropertyGroup, IMatrixReasoningBlockBehavior
    {
        public bool IsBlockBased => false;

        public int GetBlockSize(int blockIndex, int trialCount)
        {
            return trialCount;
        }

        public IMatrixReasoningBlockTimeLimit GetBlockTimeLimit()
        {
            return null;
        }
    }
}
