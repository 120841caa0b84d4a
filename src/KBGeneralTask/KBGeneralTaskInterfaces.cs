using System;

namespace KBGeneralTask
{
    /// <summary>
    /// What a task builder is handed to build its task from (scene elements, data sources).
    /// </summary>
    public interface IGeneralTaskBuilderConfig { }
}

namespace KBGeneralTask.Task
{
    /// <summary>
    /// A task that runs its trials on its own once begun and reports through the callback when it
    /// is done.
    /// </summary>
    public interface IGeneralTaskController
    {
        void Begin(Action<IGeneralTaskController> done);
    }
}

namespace KBGeneralTask.DataSource
{
    /// <summary>
    /// One record a task data source hands out (a trial, a prompt, a choice, an image).
    /// </summary>
    public interface ITaskDataSourceRecord { }
}

namespace KBGeneralTask.Algorithm
{
    /// <summary>
    /// Steers a task from trial to trial: told each trial's result, it says whether the task is
    /// done and gives its current value (level, position).
    /// </summary>
    public interface IGeneralAlgorithm
    {
        IGeneralAlgorithm Initialize(IGeneralAlgorithmConfig config);
        bool IsDone();
        bool NextTrial();
        void SetResult(IGeneralAlgorithmResult result = null);
        IGeneralAlgorithmValue GetValue();
        IGeneralAlgorithmValue GetPropertiesAsValue();
    }

    public interface IGeneralAlgorithmConfig { }
    public interface IGeneralAlgorithmResult { }
    public interface IGeneralAlgorithmValue { }
}

namespace KBGeneralTask.Trial
{
    /// <summary>
    /// Feedback shown after a trial; done is called once it has been dismissed.
    /// </summary>
    public interface ITrialFeedback
    {
        void PresentTrialFeedback(ITrialFeedbackProperties properties, Action<ITrialFeedback> done);
        void End();
    }

    public interface ITrialFeedbackProperties { }
}
