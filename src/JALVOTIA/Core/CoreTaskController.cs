/*
 * Builds tasks through a provider and runs them in order with a CoreTaskRunner, finishing once the
 * runner reports completion. BuildTasks creates the provider and configures it from the controller
 * config. PrepareBegin then creates the runner from the provider's task list, and DoBegin starts
 * it. TasksRunnerDone ends the controller through ControllerDone.
 */
using UnityEngine;
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTaskController : GeneralTaskController, ICoreTaskController {
		// TaskRunner
		protected CoreTaskRunner TaskRunner;
		protected ITasksProvider TasksProvider;
		
		// CurrentTask
		
		public ITask CurrentTask {
			get {
				if (TaskRunner == null) { return null; }
				return TaskRunner.CurrentTask;
			}
		}
		
		protected ICoreTaskControllerConfig _config {
			get { return Config as ICoreTaskControllerConfig; }
		}
		
		// BuildTasks
		protected override void BuildTasks() {
			TasksProvider = ConfigureTasksProvider(CreateTasksProvider());
			if (TasksProvider != null) { TasksProvider.BuildTasks();}
		}
		
		protected virtual ITasksProvider CreateTasksProvider() {
			return null;
		}
		
		// ConfigureTasksProvider
		protected virtual ITasksProvider ConfigureTasksProvider(ITasksProvider provider) {
			// This requires a non-null provider and a Config that is an ICoreTaskControllerConfig.
			provider.TaskConfig = _config.TaskConfig;
			provider.ViewElements = _config.ViewElements;
			return provider;
		}
		
		protected override void PrepareBegin() {
			InitTaskRunner();
		}
		
		//DoBegin
		protected override bool DoBegin() {
			StartTasksRunner();
			return false;
		}
		
		// InitTaskRunner
		private void InitTaskRunner() {
			// The runner is created once and reused on later begins. If an override returns a
			// runner that is not a CoreTaskRunner, the as-cast leaves TaskRunner null, and
			// StartTasksRunner then does nothing.
			if (TaskRunner != null) { return; }
			TaskRunner = ConfigureTaskRunner(CreateTaskRunner()) as CoreTaskRunner;
		}
		
		protected virtual ITaskRunner CreateTaskRunner() {
			return new CoreTaskRunner();
		}
		
		// ConfigureTaskRunner
		protected virtual ITaskRunner ConfigureTaskRunner(ITaskRunner taskRunner) {
			Debug.Log(string.Format("TaskRunner: {0}\n", taskRunner));
			// BuildTasks must have run first, since the runner takes the provider's task list.
			taskRunner.Tasks = TasksProvider.Tasks;
			taskRunner.OnCompleted = TasksRunnerDone;
			return taskRunner;
		}
		
		// StartTasksRunner
		protected virtual void StartTasksRunner() {
			if (TaskRunner != null) {TaskRunner.Start();}
		}
		
		// TasksRunnerDone
		protected virtual void TasksRunnerDone(ITaskRunner tasksRunner) {
			ControllerDone();
		}
	}
}
