/*
 * A panel that starts a task through a GeneralTaskBootstrapper and shows a quit panel next to it.
 * Setup and SetBootstrapper store the context, the script context, the finish callback and the
 * bootstrapper; the short BeginTask overloads need these to be stored first. Each BeginTask passes
 * the panel itself and the controller view elements to the bootstrapper, then shows the quit
 * panel. A confirmed quit sets isAborting and asks the bootstrapper to abort, with FinishTask as
 * its callback. FinishTask reports the outcome either to the stored callback or straight to
 * BatteryManager.
 */
using System;
using Attributes;
using RALNOFEN.Audio;
using RALNOFEN.MyMath;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using EFMat;
using Stimuli;
using UI.Audio;
using UnityEngine;

public class TaskModePanel : ModePanel, IBatteryStageEntryPoint
{
    /// <summary>
    /// Only one half of CanQuit. A locked PlayerData.GlobalData disables quitting even when this is
    /// true.
    /// </summary>
    [Tooltip("If true, allows the quit button to be shown (when not in study mode).")]
    [SerializeField]
    private bool allowQuitButton = true;

    [field: SerializeField]
    public QuitPanelViewElements quitPanelViewElements { get; private set; }

    [field: SerializeField]
    public GeneralTaskControllerViewElements controllerViewElements { get; private set; }

    protected Guid contextId;

    protected BatteryStageInfo stageInfo;

    protected AssessmentInfo assessmentInfo;

    protected GeneralTaskBootstrapper bootstrapper;

    protected GlobalRuntimeContext scriptContext;

    protected Action<FinishBatteryStageParams> finishCallback;

    protected QuitPanel quitPanel;

    /// <summary>
    /// Reset to false by each BeginTask, set to true by OnConfirmedQuit, and read by FinishTask to
    /// choose between abort and advance.
    /// </summary>
    protected bool isAborting;

    protected bool _partHasBegun;

    private void Awake()
    {
    }

    /// <summary>
    /// This method is used to setup an interface that is on (and disabled) from the start, 
    /// so that even if the user hits the power button or the battery manager is aborted, 
    /// the proper callback gets called.
    /// </summary>
    public void Setup(Guid contextId, GlobalRuntimeContext scriptContext, Action<FinishBatteryStageParams> finishCallback)
    {
        this.contextId = contextId;
        this.scriptContext = scriptContext;
        this.finishCallback = finishCallback;
    }

    public void SetBootstrapper(GeneralTaskBootstrapper bootstrapper)
    {
        this.bootstrapper = bootstrapper;
    }


    /// <summary>
    /// Uses the scriptContext from Setup and the bootstrapper from SetBootstrapper. Either one is
    /// null if those calls have not been made.
    /// </summary>
    public void BeginTask(GeneralBatteryStageInfo stageInfo)
        => BeginTask(stageInfo, scriptContext, bootstrapper);

    public void BeginTask(AssessmentInfo assessmentInfo)
        => BeginTask(assessmentInfo, scriptContext, bootstrapper);

    public virtual void BeginTask(
        AssessmentInfo assessmentInfo,
        GlobalRuntimeContext scriptContext,
        GeneralTaskBootstrapper bootstrapper
    )
    {
        this.assessmentInfo = assessmentInfo;
        isAborting = false;
        this.bootstrapper = bootstrapper;
        // With no bootstrapper, no task starts, but the quit panel is still shown.
        bootstrapper?.BeginTask(assessmentInfo, scriptContext, this, controllerViewElements);
        ShowQuitPanel();
    }

    public virtual void BeginTask(
        GeneralBatteryStageInfo stageInfo,
        GlobalRuntimeContext scriptContext,
        GeneralTaskBootstrapper bootstrapper
    )
    {
        this.bootstrapper = bootstrapper;
        this.stageInfo = stageInfo;
        isAborting = false;
        bootstrapper?.BeginTask(stageInfo, scriptContext, this, controllerViewElements);
        ShowQuitPanel();
    }

    protected virtual void ShowQuitPanel()
    {
        bool allowQuit = CanQuit();
        // The quit panel is created on first use and reused by later BeginTask calls.
        quitPanel ??= new QuitPanel();
        quitPanel.Present(allowQuit, quitPanelViewElements, OnConfirmedQuit);
    }

    public virtual void OnConfirmedQuit()
    {
        isAborting = true;
        // FinishTask runs only through the bootstrapper's abort callback. Without a bootstrapper,
        // a confirmed quit only sets isAborting.
        bootstrapper?.AbortTask(FinishTask);
    }

    /// <summary>
    /// For example, a locked player gives false even when allowQuitButton is true.
    /// </summary>
    protected virtual bool CanQuit() => !PlayerData.GlobalData.IsLocked && allowQuitButton;

    public virtual void FinishTask()
    {
        // A stored callback takes priority over BatteryManager. The callback receives the abort
        // flag and this panel as the sender.
        if (finishCallback != null)
        {
            FinishBatteryStageParams result = new FinishBatteryStageParams
            {
                IsAborting = isAborting,
                Sender = this
            };
            finishCallback(result);
        }
        else
        {
            // With no callback, an abort ends the whole battery, and a normal finish moves to the
            // next battery stage.
            if (isAborting)
                BatteryManager.AbortBattery(true);
            else
                BatteryManager.AdvanceBatteryStage();
        }
    }

    public override void FocusAcquired()
    { }

    public override void FocusLost()
    { }
}
