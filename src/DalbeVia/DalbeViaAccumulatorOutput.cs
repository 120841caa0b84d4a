using EFMat;

namespace NewDalbeVia
{
	/// <summary>
	/// The counts written by the accumulator; the summary logs them.
	/// </summary>
	public class DalbeViaAccumulatorOutput : EFMatAccumulatorOutput
	{
		public int totalCorrect;
		public int totalIncorrect;
		public int totalNoResponse;
		public int totalTrials;
	}
}
