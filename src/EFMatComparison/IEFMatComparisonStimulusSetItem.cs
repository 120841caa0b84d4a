namespace EFMatComparison
{
	/// <summary>
	/// An entry of an EFMatComparisonStimulusSet.
	/// </summary>
	public interface IEFMatComparisonStimulusSetItem
	{
	}
}
