using System;
using System.Collections.Generic;
using TaskPattern;

namespace DirectionTaskDataset
{
    /// <summary>
    /// Runs Tasks in list order, each task starting the next from its completion callback; the run
    /// ends when no next task is found.
    /// </summary>
    public class DirectionTaskRunner
    {
        public List<ITask> Tasks { get; set; }
        public ITask CurrentTask { get { return _currentTask; } }

        protected ITask _currentTask;
        protected ITask _nextTask;
        protected Action _runTasksDone;

        public void Run(Action runTasksDone)
        {
            _runTasksDone = runTasksDone;
            _nextTask = null;
            _currentTask = null;
            RunNextTask(null);
        }

        protected void AllTasksDone()
        {
            // Cleared before invoking so the callback fires at most once, and a Run started inside
            // it keeps its new callback.
            Action runTasksDone = _runTasksDone;
            _runTasksDone = null;
            runTasksDone?.Invoke();
        }

        protected bool IsRunTasksDone()
        {
            return (_nextTask == null);
        }

        protected void RunNextTask(ITask currentTask)
        {
            this._nextTask = this.NextTask(currentTask);
            // A null next task ends the run, which also happens for an empty list or a task not in
            // the list.
            if (this.IsRunTasksDone())
            {
                AllTasksDone();
                return;
            }

            this._currentTask = _nextTask;
            RunTask(_currentTask);
        }
        
        protected virtual void RunTask(ITask task)
        {
            // Completion re-enters RunNextTask, so tasks finishing synchronously nest calls.
            task.Begin(RunTaskDone);
        }

        protected void RunTaskDone(ITask task)
        {
            RunNextTask(task);
        }

        protected virtual ITask NextTask(ITask currentTask)
        {
            // A null current task means start from the first task.
            if (currentTask == null)
            {
                return this.TaskAtIndex(0);
            }
            
            ITask result = this.NextTaskInList(currentTask);
            //The last trials failed to meet practice requirements re-run the training task...
            if (this.FailedPractice(currentTask))
            {
                return result;
            }
            
            //If we are about to run a remedial training task ensure it gets run by simply getting the task after it...
            if(result is IRemedialTask)
            {
                //There will always be a task as assessment tasks are always last
                return this.NextTaskInList(result);
            }

            return result;
        }

        protected bool FailedPractice(ITask currentTask)
        {
            return false;
        }
        
        protected ITask NextTaskInList(ITask task)
        {
            if (task == null)
            {
                return this.TaskAtIndex(0);
            }

            var idx = this.IndexOfTask(task);
            // A task not in the list gives null, ending the run rather than restarting it.
            if (idx < 0)
            {
                return null;
            }

            var nextIdx = idx + 1;
            return this.TaskAtIndex(nextIdx);
        }
        
        /// <summary>
        /// Tasks must be set before use; a null list throws on Count.
        /// </summary>
        protected int IndexOfTask(ITask task)
        {
            //Safety check to ensure list has items...
            if (this.Tasks.Count < 1)
            {
                return -1;
            }

            return this.Tasks.IndexOf(task);
        }
        
        protected ITask TaskAtIndex(int index)
        {
            //Safety check to ensure list has items and index is within range...
            if (this.Tasks.Count < 1)
            {
                return null;
            }

            // Stepping past the last index gives null, which is how the run finishes.
            if (index < 0 || index >= this.Tasks.Count)
            {
                return null;
            }

            return this.Tasks[index];
        }
    }
}
