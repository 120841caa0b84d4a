using TaskPattern;

namespace JALVOTIA.Core {
	/// <summary>
	/// A task controller that runs a list of tasks built by its tasks provider; CurrentTask is the
	/// task its runner is on, or null before it starts.
	/// </summary>
	public interface ICoreTaskController : ITaskController {
		ITask CurrentTask { get; }
	}
}
