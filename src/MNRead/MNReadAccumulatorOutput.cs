/*
 * Running trial counts that MNReadAccumulator fills and MNReadSummaryLogger writes to the battery
 * log.
 */
using EFMat;

namespace MNRead
{
	public class MNReadAccumulatorOutput : EFMatAccumulatorOutput
	{
		public int totalCorrect;
		public int totalIncorrect;
		public int longestSequenceLengthSeen = -1;
		public int longestCorrectSequence;
		public int correctCountAtLongestSeen;
		
		public int totalNoResponse;
		
		public int totalTrials;
	}
}
