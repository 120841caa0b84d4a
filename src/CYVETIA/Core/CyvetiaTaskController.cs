using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TaskPattern;
using UnityEngine;

namespace CYVETIA.Core
{
    /// <summary>
    /// The controller of a CYVETIA task: builds its tasks and their runner, does its asynchronous
    /// begin work, then (OnDoBeginAsyncDone) starts the runner. When the runner is done, the last
    /// task's output goes to the stage context's notification center as "stageDoneShowFeedback",
    /// and the controller ends when "feedbackDone" answers; with no center it ends at once.
    /// </summary>
    public abstract class CyvetiaTaskController : GeneralTaskController
    {
        protected abstract IEnumerable<ITask> GetTasks();

        protected abstract Guid GetContextId();

        protected abstract void CreateTasksRunner();

        /// <summary>Starts the runner and reports begin done.</summary>
        protected abstract void OnDoBeginAsyncDone();

        protected override void PrepareBegin()
        {
            CreateTasksRunner();
        }

        protected override bool DoBegin()
        {
            BeginAsync();
            return true;
        }

        /// <summary>What must be done before the tasks run (loading); nothing by default.</summary>
        protected virtual Task DoBeginAsync() => Task.CompletedTask;

        private async void BeginAsync()
        {
            try
            {
                await DoBeginAsync();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                ControllerDone();
                return;
            }
            OnDoBeginAsyncDone();
        }

        protected void RunnerDone()
        {
            ITaskOutput output = GetTasks()?.LastOrDefault()?.TaskOutput();
            if (GlobalServiceProvider.TryGetResourceFromContext(GetContextId(), "notificationCenter", out NotificationCenter notificationCenter))
            {
                notificationCenter.AddOneTimeListener("feedbackDone", _ => ControllerDone());
                notificationCenter.PostNotification("stageDoneShowFeedback", output, _ => ControllerDone());
                return;
            }
            ControllerDone();
        }
    }
}
