using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonDataSource : ITaskDataSource
	{
	}
}
