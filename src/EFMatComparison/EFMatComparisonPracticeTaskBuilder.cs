using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// The practice block: the practice set, each tap marked right or wrong.
	/// </summary>
	public class EFMatComparisonPracticeTaskBuilder : EFMatComparisonBaseTaskBuilder
	{
		protected override EFMatComparisonDatasetItem.NumberSetLabel UseNumberSetLabel()
		{
			return EFMatComparisonDatasetItem.NumberSetLabel.Practice;
		}

		protected override GeneralTask UseTask()
		{
			return new EFMatComparisonPracticeTask();
		}
	}
}
