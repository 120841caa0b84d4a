/*
 * Runs a list of tasks one after another, starting each task only after the previous one reports
 * done through its Begin callback. NextTask picks the next task: usually the next list entry, but
 * a task implementing IRemedialTask is skipped unless the task just finished failed its practice.
 * Only a SimpleStimulusResponseTask can report such a failure. When no next task exists, the run
 * callback fires once and is then cleared. Tasks must be assigned before Run.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Study;
using SimpleStimulusResponse.Task.Task;
using UnityEngine.Serialization;

namespace TaskPattern
{
    public class GeneralTaskRunner
    {
        public List<ITask> Tasks { get; set; }

        public ITask CurrentTask
        {
            get { return _currentTask; }
        }

        protected ITask _currentTask;
        protected ITask _nextTask;
        protected Action _runTasksDone;

        public void Run(Action runTasksDone)
        {
            _runTasksDone = runTasksDone;
            // Resetting both fields makes each Run start again from the first task.
            _nextTask = null;
            _currentTask = null;
            RunNextTask(null);
        }

        protected void AllTasksDone()
        {
            var done = _runTasksDone;
            _runTasksDone = null;
            if (done == null)
            {
                return;
            }

            done();
        }

        protected bool IsRunTasksDone()
        {
            // The run is over when no next task was found, which covers an empty list and the end
            // of the list.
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
            // The runner advances only when the task invokes this callback; a task that never
            // calls back stalls the run.
            task.Begin(RunTaskDone);
        }

        protected void RunTaskDone(ITask task)
        {
            RunNextTask(task);
        }

        //returns next sequential task, or the remedial task in some cases (if failed).
        protected virtual ITask NextTask(ITask currentTask)
        {
            if (currentTask == null) {
                return TaskAtIndex(0);
            }

            // Null when the current task is the last entry or is not in the list.
            var task = NextTaskInList(currentTask);

            // After a failed practice the next entry is returned even if it is remedial.
            if (FailedPractice(currentTask))
            {
                return task;
            }
            
            // Example: with the list [A, R, B] and R remedial, R is skipped and B runs after A
            // passes; after A fails, R runs and B follows it. Only one remedial entry is skipped
            // per step.
            if (task is IRemedialTask)
            {
                return NextTaskInList(task);
            }

            return task;
        }
        
        protected bool FailedPractice(ITask currentTask)
        {
            // Other task types never count as failed.
            currentTask.TaskOutput();
            
            switch (currentTask)
            {
                case SimpleStimulusResponseTask stimulusResponseTask:
                    return stimulusResponseTask.FailedRemdedial();
                default:
                    return false;
            }
        }

        protected ITask NextTaskInList(ITask task)
        {
            if (task == null)
            {
                return TaskAtIndex(0);
            }

            // IndexOf finds the first occurrence, so a task listed twice is always located at its
            // earlier position; an unknown task gives -1 and therefore null.
            var index = IndexOfTask(task);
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

            // Out-of-range indexes, including the position after the last task, give null instead
            // of throwing.
            if (index < 0 || index >= Tasks.Count)
            {
                return null;
            }

            return Tasks[index];
        }
    }
};
