using System;
using LightJson;
using RALNOFEN.Scripting;
using RALNOFEN.Users;
using Stimuli;
using TaskPattern;

/// <summary>
/// Builds and starts a task's controller for a TaskModePanel, from either a battery stage or an
/// assessment, and reports back to the panel when the controller is done. Subclasses supply the
/// controller; the steps before it (algorithm, downloads, skins) are hooks.
/// </summary>
public abstract class GeneralTaskBootstrapper
{
    /// <summary>
    /// The stage being run (for an assessment, its task configuration when that is a stage).
    /// </summary>
    protected BatteryStageInfo cvr;

    /// <summary>
    /// The panel's controller view elements.
    /// </summary>
    protected GeneralTaskControllerViewElements cvq;

    protected AssessmentInfo assessmentInfo;

    protected GlobalRuntimeContext scriptContext;

    protected TaskModePanel modePanel;

    protected ITaskController controller;

    private bool finished;

    public void BeginTask(GeneralBatteryStageInfo stageInfo, GlobalRuntimeContext scriptContext, TaskModePanel modePanel, GeneralTaskControllerViewElements viewElements)
    {
        cvr = stageInfo;
        assessmentInfo = null;
        Begin(scriptContext, modePanel, viewElements);
    }

    public void BeginTask(AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext, TaskModePanel modePanel, GeneralTaskControllerViewElements viewElements)
    {
        this.assessmentInfo = assessmentInfo;
        cvr = assessmentInfo?.TaskConfiguration as BatteryStageInfo;
        Begin(scriptContext, modePanel, viewElements);
    }

    private void Begin(GlobalRuntimeContext scriptContext, TaskModePanel modePanel, GeneralTaskControllerViewElements viewElements)
    {
        this.scriptContext = scriptContext;
        this.modePanel = modePanel;
        cvq = viewElements;
        finished = false;

        InitializeAlgorithm();
        CheckAlgorithmStatus();
        BeforeCreateControllerWithCallback(() =>
        {
            BeforeCreateController();
            controller = CreateController();
            StartController();
        });
    }

    protected virtual void InitializeAlgorithm() { }

    protected virtual void CheckAlgorithmStatus() { }

    /// <summary>
    /// For steps that finish later (downloads, scene loads): call the callback when done.
    /// </summary>
    protected virtual void BeforeCreateControllerWithCallback(Action finishedCallback)
    {
        finishedCallback();
    }

    protected virtual void BeforeCreateController() { }

    protected abstract ITaskController CreateController();

    protected virtual void StartController()
    {
        controller.Begin(_ => FinishTask(), null);
    }

    /// <summary>
    /// Runs once per task: the subclass's outputs, then the panel's finish.
    /// </summary>
    protected void FinishTask()
    {
        if (finished) return;
        finished = true;
        OnTaskFinished();
        modePanel?.FinishTask();
    }

    protected virtual void OnTaskFinished() { }

    /// <summary>
    /// The user quit: the task ends without its outputs, and the callback reports it.
    /// </summary>
    public virtual void AbortTask(Action finishCallback)
    {
        finished = true;
        finishCallback?.Invoke();
    }

    /// <summary>
    /// The state an algorithm saved for this user under the key; a null JsonValue when none.
    /// </summary>
    protected JsonValue GetSavedAlgorithmState(string key)
    {
        if (string.IsNullOrEmpty(key) || !PlayerData.HasKey(key)) return new JsonValue();
        return PlayerData.GetJsonValue(key);
    }

    /// <summary>
    /// Keeps the given state, or the algorithm's own serialized state, for this user under the key.
    /// </summary>
    protected void SaveAlgorithmState(object algorithm, string key, JsonValue? state)
    {
        if (string.IsNullOrEmpty(key)) return;
        JsonValue value = state ?? new JsonValue();
        if (value.IsNull && algorithm != null)
        {
            var serialize = algorithm.GetType().GetMethod("SerializeState", Type.EmptyTypes);
            if (serialize != null && serialize.ReturnType == typeof(JsonValue))
            {
                value = (JsonValue)serialize.Invoke(algorithm, null);
            }
        }
        if (value.IsNull) return;
        PlayerData.SetJsonValue(key, value);
        PlayerData.Save();
    }
}
