namespace EFMatComparison
{
	/// <summary>
	/// One comparison trial. The config names its stimulus type and number set by these enums.
	/// </summary>
	public class EFMatComparisonDatasetItem
	{
		/// <summary>The two numbers shown, in display order.</summary>
		public EFMatComparisonNumberPair numberPair;

		public enum StimType
		{
		}

		public enum NumberSetLabel
		{
		}
	}
}
