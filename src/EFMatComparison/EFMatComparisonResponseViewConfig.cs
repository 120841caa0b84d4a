/*
 * Per-trial response view setting that decides whether the submit button shows.
 */
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonResponseViewConfig : ITaskViewConfig
	{
		public bool useSubmit;
	}
}
