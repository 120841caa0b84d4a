using System;
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace NewMNRead
{
	/**
	 * The SkinningTaskRunner executes a series of tasks in order.
	 */
	public class SkinningTaskRunner
	{
		/**
		 * The tasks to run.
		 */
		public List<ITask> Tasks { get; set; }

		// Task finite state machine.
		protected ITask _currentTask;
		public ITask CurrentTask => _currentTask;
		protected ITask _nextTask;
		
		/**
		 * Execution finished callback method.
		 */
		protected Action _runTasksDone;
		
		/**
		 * The last task output received.
		 */
		protected ITaskOutput _taskOutput;

		/**
		 * Methods
		 */
		
		// Returns the task output.
		public ITaskOutput TaskOutput()
		{
			return _taskOutput;
		}
		
		// Starts running tasks.
		public void Run(Action runTasksDone)
		{
			// Resetting state lets Run start again from the first task.
			_runTasksDone = runTasksDone;
			_nextTask = null;
			_currentTask = null;
			// A null current task makes NextTask return the first task in the list.
			RunNextTask(null);
		}
		
		// All tasks done.
		protected void AllTasksDone()
		{
			// The callback
			var cb = _runTasksDone;
			
			// Clear to avoid memory leaks.
			_runTasksDone = null;
			
			// Call the callback if it exists.
			cb?.Invoke();
		}

		// Check whether there is no next task.
		protected bool IsRunTasksDone()
		{
			return _nextTask == null;
		}

		// Finite State Machine.
		protected void RunNextTask(ITask currentTask)
		{	
			// Jump to the next one.
			_nextTask = NextTask(currentTask);

			// 그 다음 태스크가 없으면? 모든 태스크 완료
			if (IsRunTasksDone())
			{
				// An empty list ends the run here on the first call, and so does stepping past the
				// last task.
				AllTasksDone();
				return;
			}
				
			// Otherwise move on.
			_currentTask = _nextTask;
			// _currentTask is set before Begin, so CurrentTask already reports this task while it
			// runs.
			RunTask(_currentTask);
		}
		
		// Runs a given task.
		protected virtual void RunTask(ITask task)
		{	
			// If a task calls RunTaskDone synchronously, the next task starts on the same call
			// stack.
			task.Begin(RunTaskDone);
		}
		
		// Handles when a task finishes.
		protected void RunTaskDone(ITask task)
		{
			// Save output and move on.
			_taskOutput = task.TaskOutput();
			// Only the most recently finished task's output is kept.
			RunNextTask(task);
		}



		protected virtual ITask NextTask(ITask currentTask)
		{
			if (currentTask == null) return TaskAtIndex(0);

			return NextTaskInList(currentTask);
		}
		
		protected ITask NextTaskInList(ITask task)
		{
			if (task == null) return TaskAtIndex(0);
	        	
			var index = IndexOfTask(task);
			// A task that is not in Tasks yields null, which ends the run.
			if (index < 0) return null;
				
			// One past the last index returns null from TaskAtIndex, which ends the run.
			return TaskAtIndex(index + 1);
		}
		
		/**
		 * Helpers
		 */
		
		// Get the index of a task.
		protected int IndexOfTask(ITask task)
		{
			// Tasks must be assigned, because Count is read on it directly.
			if (Tasks.Count < 1) return -1;
			
			var index = Tasks.IndexOf(task);
			return index;
		}
		
		// Get task at index.
		protected ITask TaskAtIndex(int index)
		{
			if (Tasks.Count < 1) return null;
			if (index < 0 || index >= Tasks.Count) return null;
			
			return Tasks[index];
		}
	}
}
