using EFMat;

namespace NewLanneVo
{
	/// <summary>
	/// The counts written by the accumulator; the summary logs them.
	/// </summary>
	public class LanneVoAccumulatorOutput : EFMatAccumulatorOutput
	{
		public int totalCorrect;
		public int totalIncorrect;
		public int totalNoResponse;
		public int totalTrials;
	}
}
