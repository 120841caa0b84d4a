/*
 * Runs the reading task's built tasks one after another and ends the controller once the last has
 * finished and any feedback screen has closed. BuildTasks creates the task list, PrepareBegin
 * wraps it in a runner, and DoBegin starts the runner with RunnerDone as its completion callback.
 * The runner walks its list by index, keeps the output of the most recent finished task, and calls
 * its completion callback once when it runs past the end. RunnerDone then posts that output for
 * feedback through the context's notification center, or finishes straight away when none is
 * registered.
 */
using System;
using CYVETIA.Core;
using UnityEngine;

namespace NewMNRead {
public class NewMNReadTaskController : TaskPattern.GeneralTaskController {
	protected NewMNReadTaskTasks tasksBuilder;
	protected NewMNReadTaskRunner tasksRunner;
	TaskPattern.ITaskOutput taskOutput;
	protected NewMNReadTaskControllerConfig _config => Config as NewMNReadTaskControllerConfig;

	public TaskPattern.ITaskOutput TaskOutput() => taskOutput;

	protected override void PrepareBegin() {
		// Reads tasksBuilder, so BuildTasks must already have run.
		CreateTasksRunner();
	}

	protected override bool DoBegin() {
		tasksRunner.Run(RunnerDone);
		return false;
	}

	protected void RunnerDone() {
		taskOutput = tasksRunner.TaskOutput();
		// Both the one-time feedbackDone listener and the post's own callback lead to
		// OnFeedbackDone.
		if(GlobalServiceProvider.TryGetResourceFromContext(GetContextId(), "notificationCenter", out NotificationCenter notificationCenter)) {
			notificationCenter.AddOneTimeListener("feedbackDone", _ => { OnFeedbackDone ();});
			notificationCenter.PostNotification("stageDoneShowFeedback", taskOutput, _ => { OnFeedbackDone ();});
		} else {
			OnFeedbackDone();
		}
	}

	/// <summary>
	/// The chart has no last sentence: a cancel stops it at the sentence on screen, which the
	/// response view answers as aborted, so the task logs the stop and its summary and ends.
	/// </summary>
	protected override bool DoCancel() {
		// Finds the response view of the trial now running; cancel reports success only when such
		// a view exists, and otherwise nothing is aborted.
		var view = TaskPattern.TaskTrialViews.ResponseView((tasksRunner?.CurrentTask as TaskPattern.GeneralTask)?.Trial) as TaskPattern.GeneralTaskResponseView;
		view?.Abort(new TaskPattern.AbortRequest { requestType = TaskPattern.AbortRequestType.Immediately, reason = "Stopped" });
		return view != null;
	}

	protected void OnFeedbackDone() {
		ControllerDone();
	}

	protected Guid GetContextId() => GlobalServiceProvider.GetContextId<Stimuli.NewMNReadTaskStageInfo>();
	void CreateTasksRunner() {
		tasksRunner = new NewMNReadTaskRunner {
			Tasks = tasksBuilder.Tasks
		};
	}

	protected override void BuildTasks() {
		tasksBuilder = new NewMNReadTaskTasks {
			TaskConfig = _config.taskConfig,
			ViewElements = _config.viewElements
		};
		tasksBuilder.BuildTasks();
	}
}

public class NewMNReadTaskControllerConfig: TaskPattern.ITaskControllerConfig {
	public NewMNReadTaskControllerViewElements viewElements;
	public NewMNReadTaskConfig taskConfig;
}

public class NewMNReadTaskRunner {
	protected TaskPattern.ITask _currentTask;
	protected TaskPattern.ITask _nextTask;
	protected Action _runTasksDone;
	public System.Collections.Generic.List<TaskPattern.ITask> Tasks { get; set; }

	public TaskPattern.ITask CurrentTask => _currentTask;
	protected TaskPattern.ITaskOutput _taskOutput;

	public TaskPattern.ITaskOutput TaskOutput() => _taskOutput;

	/// <summary>
	/// Clears any previous position and starts at index 0; with an empty list the callback fires at
	/// once and no task runs.
	/// </summary>
	public void Run(Action runTasksDone) {
		_runTasksDone = runTasksDone;
		_nextTask = null;
		_currentTask = null;
		RunNextTask(null);
	}

	protected void AllTasksDone() {
		// The callback is cleared before it is invoked, so it runs at most once per Run.
		var action = _runTasksDone;
		_runTasksDone = null;
		action?.Invoke();
	}

	protected bool IsRunTasksDone() => _nextTask == null;

	protected void RunNextTask(TaskPattern.ITask currentTask) {
		_nextTask = NextTask(currentTask);
		if(IsRunTasksDone()) {
			AllTasksDone();
			return;
		}

		_currentTask = _nextTask;
		RunTask(_currentTask);
	}

	protected virtual void RunTask(TaskPattern.ITask task) {
		task.Begin(RunTaskDone);
	}

	protected void RunTaskDone(TaskPattern.ITask task) {
		// Each finished task overwrites the output, so the runner ends holding the last task's
		// output.
		_taskOutput = task.TaskOutput();
		RunNextTask(task);
	}

	protected virtual TaskPattern.ITask NextTask(TaskPattern.ITask currentTask) {
		if(currentTask == null) {
			return TaskAtIndex(0);
		}

		return NextTaskInList(currentTask);
	}

	protected TaskPattern.ITask NextTaskInList(TaskPattern.ITask task) {
		if(task == null)
			return TaskAtIndex(0);
		var index = IndexOfTask(task);
		if(index < 0) {
			return null;
		}

		// Example: with three tasks, finishing the one at index 2 asks for index 3, which
		// TaskAtIndex turns into null and so ends the run.
		return TaskAtIndex(index + 1);
	}

	protected int IndexOfTask(TaskPattern.ITask task) {
		if(Tasks.Count < 1) {
			return -1;
		}

		return Tasks.IndexOf(task);
	}

	protected TaskPattern.ITask TaskAtIndex(int index) {
		if(Tasks.Count < 1) {
			return null;
		}
		if(index < 0 || index >= Tasks.Count) {
			return null;
		}

		return Tasks[index];
	}
}

public class NewMNReadTaskControllerViewElements: GeneralTaskControllerViewElements, TaskPattern.ITaskViewElements {
	/// <summary>
	/// Lets Unity serialize the auto-property's backing field so it can be set in the inspector.
	/// </summary>
	[field: SerializeField]
	public NewMNReadTaskViewElements TaskViewElements { get; private set; }
	public UnityEngine.Transform container;
}
} // NewMNRead
