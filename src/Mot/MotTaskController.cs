/*
 * Runs the Mot tasks. BuildTasks creates a MotTasks from the controller config and builds its task
 * list, and both TaskDone and AllTasksDone end the controller.
 */
using EFMat;
using TaskPattern;

namespace Mot {
	public class MotTaskController : EFMatGeneralTaskController {
		protected MotTaskControllerConfig _config { get { return Config as MotTaskControllerConfig; } }
		protected MotTasks _tasks { get { return Tasks as MotTasks; } }

		protected override bool IsTaskRunner() { return true; }

		protected override void AllTasksDone() {
			TaskDone(null);
		}

		/// <summary>
		/// Any single task finishing calls ControllerDone right away; the finished task itself is
		/// not inspected.
		/// </summary>
		protected override void TaskDone(ITask task) {
			ControllerDone();
		}

		protected override void BuildTasks() {
			Tasks = CreateTasks();
			Tasks.BuildTasks();
		}

		private MotTasks CreateTasks() {
			return new MotTasks() {
				TaskConfig = _config.taskConfig,
				ViewElements = _config.viewElements
			};
		}
	}

	public class MotTaskControllerConfig : ITaskControllerConfig {
		public MotTaskControllerViewElements viewElements;

		public MotTaskConfig taskConfig;
	}
}
