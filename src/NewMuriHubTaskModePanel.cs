/*
 * Runs the hub stage. CreateTaskConfig builds a MuriHubTaskConfig from the NewMuriHubTaskStageInfo
 * and hands the controller RunPart as runPart, so the controller can start other panels as parts
 * of this stage. RunPart finds the part panel through the parent MenuManager and shows it. It then
 * starts the part with this hub's stage and script context, and shows the hub again when the part
 * ends.
 */
using Stimuli;
using UnityEngine;
using UnityEngine.Events;
using JALVOTIA.Core;
using NewMuriHub;

public class NewMuriHubTaskModePanel : CoreTaskModePanel
{
	protected override ICoreTaskController CreateController()
	{
		return new NewMuriHub.MuriHubTaskController();
	}

	/// <summary>
	/// Uses as, so this is null for any other stage type, and CreateTaskConfig then throws.
	/// </summary>
	protected NewMuriHubTaskStageInfo StageInfo {
		get {
			return baseStageInfo as NewMuriHubTaskStageInfo;
		}
	}


	protected override ICoreTaskConfig CreateTaskConfig()
	{
        // runPart is bound to this panel instance, so part requests from the controller come back
        // here.
        return new MuriHubTaskConfig {
            LoggingMeta = _loggingMeta,

            TimingConfig = new MuriHubTimingConfig {
                itiDurationSec = StageInfo.ITIDuration,
                stimDisplayTime = StageInfo.StimulusDisplayTime,
                trialTimeoutTime = StageInfo.TrialTimeoutTime
            },

            fixedTrials = StageInfo.Trials,
            runPart = RunPart
        };
	}

    protected override void SetLoggingMeta(GeneralBatteryStageInfo baseStageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext)
    {
		_loggingMeta = new PartLoggingMeta {
			serializedBatteryStageInfo = baseStageInfo.Serialize(),
			serializedScriptingContext = scriptContext.Serialize()
		};
	}

	public void TappedQuit() {
		OnConfirmedQuit();
    }

    /// <summary>
    /// Gives a part the hub's own stage; RunPart passes it to BeginHubPart.
    /// </summary>
    public NewMuriHubTaskStageInfo GetStageInfo() {
        return StageInfo;
    }

    public RALNOFEN.Scripting.GlobalRuntimeContext GetRuntimeContext() {
        return this.scriptContext;
    }

    /// <summary>
    /// Runs the part whose panel has this name as a part of this stage, then shows the hub again;
    /// partDone hears whether the part was quit. A part whose panel the scene lacks counts as quit.
    /// </summary>
    public void RunPart(string panelName, System.Action<bool> partDone) {
        // The true argument lets the search include inactive parents.
        var menu = GetComponentInParent<MenuManager>(true);
        // A missing MenuManager, or a panel that is not a MuriTaskModePanel, also leaves part
        // null.
        var part = menu?.GetModePanel(panelName) as NewMuri.MuriTaskModePanel;
        if (part == null) {
            Debug.LogError($"[NewMuriHubTaskModePanel] No hub part panel {panelName}");
            partDone(true);
            return;
        }
        // The part is shown before it starts, and its callback shows the hub again before partDone
        // runs, so the hub is on screen when the caller resumes.
        menu.ShowModePanel(part);
        part.BeginHubPart(GetStageInfo(), GetRuntimeContext(), quit => {
            menu.ShowModePanel(this);
            partDone(quit);
        });
    }
}
