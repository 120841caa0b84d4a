/*
 * Builds a LanneVoTaskConfig for a new LanneVoTaskController in one of two ways. Off the hub,
 * CreateTaskConfig copies each setting from the NewLanneVoTaskStageInfo. Under the hub, the flags
 * and trial lists come from the hub stage's SimonSquared-prefixed fields, and the timing also
 * comes from the hub stage. The keyboard and new-tutorial settings come from the part-type default
 * that StageInfo falls back to. SetLoggingMeta must run before either path so the config carries
 * its _loggingMeta.
 */
using NewMuri;
using Stimuli;
using UnityEngine;
using UnityEngine.Events;
using JALVOTIA.Core;
using NewLanneVo;

public class NewLanneVoTaskModePanel : SquaredTaskModePanel
{
	protected override ICoreTaskController CreateController()
	{
		return new NewLanneVo.LanneVoTaskController();
	}

	/// <summary>
	/// The stage as a NewLanneVoTaskStageInfo; under the hub, a default one of that type
	/// (HubPartStageInfo), whose settings the hub's own override.
	/// </summary>
	protected NewLanneVoTaskStageInfo StageInfo {
		get {
			return baseStageInfo as NewLanneVoTaskStageInfo ?? HubPartStageInfo<NewLanneVoTaskStageInfo>();
		}
	}

	protected override ICoreTaskConfig CreateTaskConfig()
	{	
		if (IsHubManaged())
		{
			return CreateHubManagedTaskConfig();
		}

		// Only this path sets feedback, opacities, trial count, selector, TimeConstraint and
		// CompressedConfig. Its timing uses responseTimeoutTime and feedbackDuration.
		return new LanneVoTaskConfig {
			LoggingMeta = _loggingMeta,
			taskOnly = StageInfo.TaskOnly,
			enableAssessment = StageInfo.EnableAssessment,
			enableTutorial = StageInfo.EnableTutorial,
			enablePractice = StageInfo.EnablePractice,
			enableRemedial = StageInfo.EnableRemedial,
			enableNewTutorial = StageInfo.TutorialMode,
			TimingConfig = new LanneVoTimingConfig {
				itiDuration = StageInfo.ITIDuration,
				feedbackDuration = StageInfo.FeedbackDuration,
				responseTimeoutTime = StageInfo.ResponseTimeoutTime
			},
			feedbackSettings = StageInfo.FeedbackSettings,
			enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
			disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
			KeyboardConfig = new GeneralTaskResponseKeyboardInputConfig {
				keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
				keyListString = StageInfo.KeyboardInputs,
				keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
			},

			fixedTrials = StageInfo.Trials,
			fixedPracticeTrials = StageInfo.PracticeTrials,
			UseTrialCount = StageInfo.UseTrialCount,
			TrialCount = StageInfo.TrialCount,
			practiceErrosForRemedial = StageInfo.PracticeErrorsForRemedial,
			SelectorAlgorithm = StageInfo.Algorithm,
			TimeConstraint = StageInfo.TimeConstraint,
			datasetId = StageInfo.DatasetId,
			trialJsonFile = StageInfo.TrialJsonFile,
			CompressedConfig = CompressedConfig()
		};
	}

	protected override ICoreTaskConfig CreateHubManagedTaskConfig()
	{
		// Lowercase stageInfo is the hub stage and must be a NewMuriHubTaskStageInfo, or the first
		// read throws. Uppercase StageInfo is the part-type stage.
		NewMuriHubTaskStageInfo stageInfo = baseStageInfo as NewMuriHubTaskStageInfo;

		// Timing here sets trialTimeoutTime from the hub stage in place of responseTimeoutTime and
		// feedbackDuration. Those two, like enableAssessment, keep the config type's defaults.
		return new LanneVoTaskConfig {
			LoggingMeta = _loggingMeta,
			taskOnly = stageInfo.SimonSquaredTaskOnly,
			enableTutorial = stageInfo.SimonSquaredEnableTutorial,
			enablePractice = stageInfo.SimonSquaredEnablePractice,
			enableRemedial = stageInfo.SimonSquaredEnableRemedial,
			enableNewTutorial = StageInfo.TutorialMode,
			TimingConfig = new LanneVoTimingConfig {
				itiDuration = stageInfo.ITIDuration,
				trialTimeoutTime = stageInfo.TrialTimeoutTime
			},
			KeyboardConfig = new GeneralTaskResponseKeyboardInputConfig {
				keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
				keyListString = StageInfo.KeyboardInputs,
				keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
			},
			fixedTrials = stageInfo.SimonSquaredTrials,
			fixedPracticeTrials = stageInfo.SimonSquaredPracticeTrials,
			datasetId = "default",
			trialJsonFile = ""
		};
	}

    /// <summary>
    /// Serializes the stage passed in, whose parameter hides the field, and the script context.
    /// </summary>
    protected override void SetLoggingMeta(GeneralBatteryStageInfo baseStageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext)
    {
		_loggingMeta = new PartLoggingMeta {
			serializedBatteryStageInfo = baseStageInfo.Serialize(),
			serializedScriptingContext = scriptContext.Serialize()
		};
	}

	/// <summary>
	/// Calls OnConfirmedQuit directly.
	/// </summary>
	public void TappedQuit() {
		OnConfirmedQuit();
    }
}
