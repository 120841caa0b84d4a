namespace EFMatComparison
{
	/// <summary>
	/// One comparison trial. The config names its stimulus type and number set by these enums.
	/// </summary>
	public class EFMatComparisonDatasetItem
	{
		/// <summary>
		/// The two numbers shown, in display order.
		/// </summary>
		public EFMatComparisonNumberPair numberPair;
		/// <summary>
		/// The set the pair was drawn for: the block it is shown in.
		/// </summary>
		public NumberSetLabel numberSetLabel;

		/// <summary>
		/// The kind of number a pair holds: whole numbers ("7") or fractions ("3/4").
		/// </summary>
		public enum StimType
		{
			WholeNumbers = 0,
			Fractions
		}

		/// <summary>
		/// The data source's sets, one a block: practice, its remedial repeat, and the assessment.
		/// </summary>
		public enum NumberSetLabel
		{
			Practice = 0,
			Remedial,
			Assessment
		}
	}
}
