using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// The practice again, after a failed practice; it never fails itself.
	/// </summary>
	public class EFMatComparisonRemedialTask : EFMatComparisonPracticeTask, IRemedialTask
	{
		protected override bool FailedPractice()
		{
			return false;
		}
	}
}
