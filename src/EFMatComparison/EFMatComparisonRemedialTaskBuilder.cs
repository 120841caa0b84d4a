using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// The practice again, on a set of its own, run only after a failed practice.
	/// </summary>
	public class EFMatComparisonRemedialTaskBuilder : EFMatComparisonPracticeTaskBuilder
	{
		protected override EFMatComparisonDatasetItem.NumberSetLabel UseNumberSetLabel()
		{
			return EFMatComparisonDatasetItem.NumberSetLabel.Remedial;
		}

		protected override GeneralTask UseTask()
		{
			return new EFMatComparisonRemedialTask();
		}
	}
}
