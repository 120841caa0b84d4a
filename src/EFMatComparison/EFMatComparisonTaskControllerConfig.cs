using TaskPattern;

namespace EFMatComparison
{
	/// <summary>
	/// The scene's view elements and the task config the controller's blocks are built from.
	/// </summary>
	public class EFMatComparisonTaskControllerConfig : ITaskControllerConfig
	{
		public EFMatComparisonTaskControllerViewElements viewElements;
		public EFMatComparisonTaskConfig taskConfg;
	}
}
