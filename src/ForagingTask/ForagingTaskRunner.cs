/*
 * Runs a list of tasks one after another. Run starts at the first task, and each task's completion
 * callback calls RunNextTask. When NextTask yields null, the done callback fires once and is
 * cleared. A remedial task directly after the current one is skipped unless FailedPractice reports
 * a failed practice, and here FailedPractice returns false.
 */
using System;
using System.Collections.Generic;
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskRunner
    {
        public List<ITask> Tasks { get; set; }
        public ITask CurrentTask => _currentTask;

        protected ITask _currentTask;
        protected ITask _nextTask;

        protected Action _runTasksDone;

        public void Run(Action runTasksDone)
        {
            _runTasksDone = runTasksDone;
            _nextTask = null;
            _currentTask = null;
            // Passing null makes NextTask start at index 0; an empty list finishes at once.
            RunNextTask(null);
        }

        protected void AllTasksDone()
        {
            // The callback is cleared before it is invoked, so it runs at most once per Run.
            var allTasksDone = _runTasksDone;
            _runTasksDone = null;
            allTasksDone?.Invoke();
        }

        protected bool IsRunTasksDone() => _nextTask == null;

        protected void RunNextTask(ITask currentTask)
        {
            _nextTask = NextTask(currentTask);

            if (IsRunTasksDone())
            {
                AllTasksDone();
                return;
            }

            _currentTask = _nextTask;
            RunTask(_currentTask);
        }

        protected virtual void RunTask(ITask task)
        {
            task.Begin(RunTaskDone);
        }

        protected void RunTaskDone(ITask task)
        {
            RunNextTask(task);
        }

        protected virtual ITask NextTask(ITask currentTask)
        {
            if (currentTask == null)
            {
                return TaskAtIndex(0);
            }

            var next = NextTaskInList(currentTask);

            if (FailedPractice(currentTask))
            {
                return next;
            }

            // Example: with [practice, remedial, assessment], finishing practice skips the
            // remedial task and goes on to the assessment. Only one remedial task is skipped, so a
            // second one in a row would run.
            if (next is IRemedialTask)
            {
                return NextTaskInList(next);
            }

            return next;
        }

        protected bool FailedPractice(ITask currentTask)
        {
            return false;
        }

        protected ITask NextTaskInList(ITask task)
        {
            if (task == null)
            {
                return TaskAtIndex(0);
            }

            var index = IndexOfTask(task);

            // A task not found in the list ends the run, since null here makes IsRunTasksDone
            // true.
            if (index < 0)
            {
                return null;
            }

            return TaskAtIndex(index + 1);
        }

        protected int IndexOfTask(ITask task)
        {
            if (Tasks.Count < 1)
            {
                return -1;
            }

            return Tasks.IndexOf(task);
        }

        protected ITask TaskAtIndex(int index)
        {
            if (Tasks.Count < 1)
            {
                return null;
            }

            // An index past the end returns null, which is how finishing the last task ends the
            // run.
            if (index < 0 || index >= Tasks.Count)
            {
                return null;
            }

            return Tasks[index];
        }
    }
}
