using Stimuli;
using UnityEngine;
using UnityEngine.Events;
using JALVOTIA.Core;
using NewMuriHub;

/// <summary>
/// Panel for the hub task. It derives from CoreTaskModePanel and has no hub-managed branch.
/// </summary>
public class NewMuriHubTaskModePanel : CoreTaskModePanel
{
	protected override ICoreTaskController CreateController()
	{
		return new NewMuriHub.MuriHubTaskController();
	}

	/// <summary>
	/// The "as" cast gives null when the stage is not a NewMuriHubTaskStageInfo.
	/// </summary>
	protected NewMuriHubTaskStageInfo StageInfo {
		get {
			return baseStageInfo as NewMuriHubTaskStageInfo;
		}
	}


	protected override ICoreTaskConfig CreateTaskConfig()
	{
        return new MuriHubTaskConfig {
            LoggingMeta = _loggingMeta,

            TimingConfig = new MuriHubTimingConfig {
                itiDurationSec = StageInfo.ITIDuration,
                stimDisplayTime = StageInfo.StimulusDisplayTime,
                trialTimeoutTime = StageInfo.TrialTimeoutTime
            },

            fixedTrials = StageInfo.Trials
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
    /// This returns the same cast as StageInfo, so it is null for any other stage type.
    /// </summary>
    public NewMuriHubTaskStageInfo GetStageInfo() {
        return StageInfo;
    }

    public RALNOFEN.Scripting.GlobalRuntimeContext GetRuntimeContext() {
        return this.scriptContext;
    }
}
