using System.Collections.Generic;
using TaskPattern;

namespace JALVOTIA.Core {
	/// <summary>
	/// Builds a controller's tasks from its task config and view elements; Tasks holds them after
	/// BuildTasks.
	/// </summary>
	public interface ITasksProvider {
		List<ITask> Tasks { get; }
		ICoreTaskControllerViewElements ViewElements { get; set; }
		ICoreTaskConfig TaskConfig { get; set; }
		void BuildTasks();
	}
}
