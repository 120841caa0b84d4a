using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace EFMat
{
/// <summary>
/// The panel of an EFMat task stage: builds the task's controller (CreateController), runs it,
/// shows the quit button, and when the controller is done moves the battery to the next stage, or
/// aborts the battery if the user quit.
/// </summary>
public class EFMatTaskModePanel : ModePanel
{
    [SerializeField] protected QuitPanelViewElements quitPanelViewElements;

    protected QuitPanel _quitPanel;
    protected bool _isAborting = false;
    private bool _finished;

    protected GeneralBatteryStageInfo baseStageInfo;
    protected GlobalRuntimeContext scriptContext;
    protected EFMatLoggingMeta _loggingMeta;

    protected EFMatGeneralTaskController _controller;

    /// <summary>
    /// Stores the stage (CreateController reads it), then builds and begins the controller.
    /// </summary>
    protected void BeginEFMatTask(GeneralBatteryStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
    {
        this.baseStageInfo = baseStageInfo;
        this.scriptContext = scriptContext;
        _isAborting = false;
        _finished = false;

        _controller = CreateController();
        if (_controller == null)
        {
            Debug.LogError("[EFMatTaskModePanel] BeginEFMatTask - no controller\n");
            FinishTask();
            return;
        }

        StartController();
    }

    /// <summary>
    /// Runs the controller here; a game variant runs it in its game scene instead.
    /// </summary>
    protected virtual void StartController()
    {
        _controller.Begin(ControllerDone);
    }

    /// <summary>
    /// The base returns null, so subclasses must override this.
    /// </summary>
    protected virtual EFMatGeneralTaskController CreateController()
    {
        return null;
    }

    protected virtual void ControllerDone(ITaskController controller)
    {
        FinishTask();
    }

    protected virtual void ShowQuitPanel()
    {
        if (_quitPanel == null)
        {
            _quitPanel = new QuitPanel();
        }
        _quitPanel.Present(CanQuit(), quitPanelViewElements, OnConfirmedQuit);
    }

    protected virtual bool CanQuit()
    {
        return true;
    }

    /// <summary>
    /// A confirmed quit cancels the controller, whose end then aborts the battery.
    /// </summary>
    protected virtual void OnConfirmedQuit()
    {
        _isAborting = true;
        if (_controller == null)
        {
            FinishTask();
            return;
        }
        _controller.Cancel();
    }

    /// <summary>
    /// Runs once a task: hides the quit button and advances (or aborts) the battery.
    /// </summary>
    protected virtual void FinishTask()
    {
        if (_finished) return;
        _finished = true;

        _quitPanel?.Dismiss();
        if (_isAborting)
        {
            BatteryManager.AbortBattery(true);
        }
        else
        {
            BatteryManager.AdvanceBatteryStage();
        }
    }

    public override void FocusAcquired()
    {
    }

    public override void FocusLost()
    {
    }
}
}
