/*
 * Drives one task scene. On begin it looks up a router object in the scene and registers with it,
 * and when a subclass opts in as a task runner it plays the tasks in Tasks one after another. Each
 * task gets RunTaskDone as its completion callback; that callback picks the next task and starts
 * it, and once no task is left it calls AllTasksDone. Transitions in and out store the caller's
 * callback and either finish at once or wait for a subclass to finish them.
 */
using System;
using TaskPattern;
using UnityEngine;
using CoreSequence;

namespace EFMat {

public class EFMatGeneralTaskController: GeneralTaskController
{
    protected EFMatRouter Router;

    protected bool WaitForTransIn;
    
    protected Action<EFMatGeneralTaskController> _transInDone;
    protected Action<EFMatGeneralTaskController> _transOutDone;

    protected IEFMatTasksBuilder Tasks;
    
    protected ITask _currentTask;
    protected ITask _nextTask;
    public ITask CurrentTask => _currentTask;
    
    protected override void PrepareBegin()
    {
        Router = FindRouter();
        WaitForTransIn = Router != null;
        if (Router == null) return;

        Router?.RegisterController(this);
    }

    protected override bool DoBegin()
    {
        if (IsTaskRunner()) StartRunTasks();

        return false;
    }
    
    
    //
    // Task Runner handling
    //

    protected virtual bool IsTaskRunner()
    {
        return false;
    }

    protected void StartRunTasks()
    {
        _nextTask = null;
        _currentTask = null;
        
        // A null current task makes NextTask return the first task, so an empty list ends the run
        // at once through AllTasksDone.
        RunNextTask(null);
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
        // The task calls RunTaskDone when it finishes, and that call chains to the next task, so
        // the run advances through callbacks rather than a loop.
        task.Begin(RunTaskDone);
    }
    
    protected void RunTaskDone(ITask task)
    {
        CurrentRunTaskWillEnd(task);
        RunNextTask(task);
    }
    
    protected virtual void CurrentRunTaskWillEnd(ITask task)
    {
        // Hook
    }
    
    protected virtual ITask NextTask(ITask currentTask)
    {
        if (currentTask == null) return TaskAtIndex(0);
        
        // A remedial task directly after the current one is skipped unless the current task failed
        // practice. With tasks [practice, remedial, test], a passed practice goes straight to test
        // and a failed one goes to remedial. Only that one following task is checked.
        ITask next = NextTaskInList(currentTask);
        if (FailedPractice(currentTask)) return next;

        if (next is IRemedialTask) return NextTaskInList(next);
        
        return next;
    }

    protected bool FailedPractice(ITask currentTask)
    {
        EFMatTaskOutput output = currentTask.TaskOutput() as EFMatTaskOutput;
        // A task whose output is not an EFMatTaskOutput counts as not failed.
        if (output == null) return false;
        
        return output.failedPractice;
    }

    protected ITask NextTaskInList(ITask task)
    {
        if (task == null) return TaskAtIndex(0);

        int index = IndexOfTask(task);
        if (index < 0) return null;
        
        return TaskAtIndex(index + 1);
    }
    
    protected ITask PreviousTaskInList(ITask task)
    {
        int index = IndexOfTask(task);
        // An unknown task gives index -1 and so asks for -2, and the first task asks for -1; both
        // get null from TaskAtIndex.
        return TaskAtIndex(index - 1);
    }

    protected int IndexOfTask(ITask task)
    {
        // Tasks must be assigned before the runner starts; an empty list reports -1, the same as a
        // task that is not found.
        if (Tasks.Count < 1) return -1;

        return Tasks.Tasks.IndexOf(task);
    }
    
    protected ITask TaskAtIndex(int index)
    {
        if (Tasks.Count < 1) return null;
        if (index < 0 || index >= Tasks.Count) return null;

        return Tasks.Tasks[index];
    }

    protected virtual void AllTasksDone()
    {
        Debug.Log("[EFMatGeneralTaskController] AllTasksDone\n");
    }
    
    //
    // Router
    //

    public EFMatRouter FindRouter()
    {
        GameObject go = GameObject.Find("EFMatRouter");
        if (go == null) return null;
        return go.GetComponent<EFMatRouter>();
    }

    public virtual bool RouterHandlesTaskDone()
    {
        return Router != null;
    }
    
    public virtual void RoutedTaskDone(bool aborted = false)
    {
        // Router must be non-null here; RouterHandlesTaskDone reports whether it is.
        Router.UnRegisterController(this);
    }
    
    // Transitions
    
    public void TransIn(EFMatTransitionProperties props, Action<EFMatGeneralTaskController> done)
    {
        Debug.Log("[EFMatGeneralTaskController] TransIn\n");
        _transInDone = done;
        // A subclass returns true from DoTransIn when it will call TransInDone itself later;
        // otherwise the transition completes at once.
        if (DoTransIn(props)) return;
        
        TransInDone();
    }
    
    protected virtual bool DoTransIn(EFMatTransitionProperties props)
    {
        return false;
    }
    
    protected void TransInDone()
    {
        _transInDone?.Invoke(this);
        // The callback is cleared after use, so a second TransInDone call does nothing.
        _transInDone = null;
    }
    
    public void TransOut(EFMatTransitionProperties props, Action<EFMatGeneralTaskController> done)
    {
        Debug.Log("[EFMatGeneralTaskController] TransOut\n");
        _transOutDone = done;
        if (DoTransOut(props)) return;

        TransOutDone();
    }
    
    protected virtual bool DoTransOut(EFMatTransitionProperties props)
    {
        return false;
    }
    
    protected void TransOutDone()
    {
        _transOutDone?.Invoke(this);
        _transOutDone = null;
    }
}
}
