using TaskPattern;

namespace NewLanneVo
{
	/// <summary>
	/// Runs like practice but never fails, so the run goes on to the assessment after it.
	/// </summary>
	public class LanneVoRemedialTask : LanneVoPracticeTask, IRemedialTask
	{
		protected override bool FailedPractice()
		{
			return false;
		}
	}
}
