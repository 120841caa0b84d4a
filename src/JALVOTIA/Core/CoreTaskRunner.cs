/*
 * Runs a list of tasks one after another. Each task's Begin receives a callback that starts the
 * next task, and when none is left, OnCompleted fires. Start resets state and begins at the first
 * task, and NextTask is where subclasses choose which task comes next.
 */
using System;
using System.Collections.Generic;
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTaskRunner : ITaskRunner {
		protected ITask _nextTask;
		
		public List<ITask> Tasks { get; set; }
		public Action<ITaskRunner> OnCompleted { get; set; }
		
		public ITask CurrentTask { get; protected set; }
		
		/*
		* Methods
		*/
		
		// Start
		
		public void Start() {
			_nextTask = null;
			CurrentTask = null;
			RunNextTask(null);
		}

		// Cancel
		public void Cancel() {
		}
		
		protected bool IsRunTasksDone() {
			return _nextTask == null;
		}
		
		protected void RunNextTask(ITask currentTask) {
			_nextTask = NextTask(currentTask);
			if (IsRunTasksDone()) { AllTasksDone(); return; }
			CurrentTask = _nextTask;
			RunTask(CurrentTask);
		}
		
		protected virtual void RunTask(ITask task) {
			task.Begin(RunTaskDone);
		}
		
		protected virtual void RunTaskDone(ITask task) {
			RunNextTask(task);
		}

		protected virtual ITask NextTask(ITask currentTask) {
			// Tasks must hold at least one task, since the first step indexes Tasks[0].
			if (currentTask == null) {return this.Tasks[0];}
			return NextTaskInList(currentTask);
		}
		
		protected ITask NextTaskInList(ITask task) {
			if (task == null) {return this.Tasks[0];}
			int index = this.Tasks.IndexOf(task);
			if (index < 0) {return null;}
			// A task that is not in the list, or the last task, ends the run; for example, with
			// three tasks, index 2 gives 3 >= 3 and returns null.
			if (index + 1 >= this.Tasks.Count) {return null;}
			return this.Tasks[index + 1];
		}
		
		private void AllTasksDone() {
			if (OnCompleted != null) {OnCompleted(this);}
		}
	}
}
