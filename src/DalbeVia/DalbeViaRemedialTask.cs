using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// Runs like practice but never fails, so the run goes on to the assessment after it.
	/// </summary>
	public class DalbeViaRemedialTask : DalbeViaPracticeTask, IRemedialTask
	{
		protected override bool FailedPractice()
		{
			return false;
		}
	}
}
