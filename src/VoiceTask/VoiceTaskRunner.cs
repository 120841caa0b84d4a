/*
 * Runs a list of tasks one after another through callbacks. Run resets the state and starts at the
 * first task. Each task's completion calls RunTaskDone, which picks and begins the next task, and
 * when none is left the stored done action fires. An empty list, or a finished task that is
 * missing from the list, ends the run at once.
 */
using System;
using System.Collections.Generic;
using TaskPattern;

namespace VoiceTask
{
    public class VoiceTaskRunner
    {
        public List<ITask> Tasks { get; set; }
        protected ITask _currentTask = null;
        protected ITask _nextTask = null;
        protected Action _runTasksDone;

        public ITask CurrentTask => _currentTask;

        public void Run(Action runTasksDone)
        {
            _runTasksDone = runTasksDone;
            _nextTask = null;
            _currentTask = null;
            RunNextTask(null);
        }

        protected void AllTasksDone()
        {
            // The action is cleared before it is invoked, so it fires at most once per Run.
            var doneAction = _runTasksDone;
            _runTasksDone = null;
            doneAction?.Invoke();
        }

        protected bool IsRunTasksDone()
        {
            return _nextTask == null;
        }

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

            var task = NextTaskInList(currentTask);

            if (FailedPractice(currentTask))
            {
                return task;
            }

            // Check remedial tasks
            if (task is IRemedialTask)
            {
                return NextTaskInList(task);
            }

            // Just the next task in the list of tasks
            return task;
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

            var currentIndex = IndexOfTask(task);
            // A task not in the list gives index -1, which yields null and so ends the run.
            if (currentIndex < 0)
            {
                return null;
            }

            return TaskAtIndex(currentIndex + 1);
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

            // Out-of-range indices yield null; e.g. with three tasks, finishing index 2 asks for
            // index 3 and ends the run.
            if (index < 0 || index >= Tasks.Count)
            {
                return null;
            }

            return Tasks[index];
        }
    }
}
