namespace EFMatComparison
{
	/// <summary>
	/// The scored block of the assessment set, with no feedback; its progress bar moves a trial
	/// at a time.
	/// </summary>
	public class EFMatComparisonAssessmentTaskBuilder : EFMatComparisonBaseTaskBuilder
	{
		protected override EFMatComparisonTaskViewConfig UseTaskViewConfig()
		{
			return new EFMatComparisonTaskViewConfig
			{
				includeProgess = true
			};
		}
	}
}
