/*
 * Builds a MuriStarterTaskConfig from a NewMuriStarterTaskStageInfo for a new
 * MuriStarterTaskController. It copies the stage's flags, five timing values, feedback, opacities
 * and keyboard settings, plus Algorithm and ItemSelector. SetLoggingMeta supplies _loggingMeta
 * beforehand. Under the hub, CreateTaskConfig returns CreateHubManagedTaskConfig's result, which
 * is null here.
 */
using NewMuri;
using Stimuli;
using UnityEngine;
using UnityEngine.Events;
using JALVOTIA.Core;
using NewMuriStarter;

public class NewMuriStarterTaskModePanel : MuriTaskModePanel
{
	protected override ICoreTaskController CreateController()
	{
		return new NewMuriStarter.MuriStarterTaskController();
	}

	/// <summary>
	/// Uses as with no fallback, so this is null for other stage types and CreateTaskConfig then
	/// throws.
	/// </summary>
	protected NewMuriStarterTaskStageInfo StageInfo {
		get {
			return baseStageInfo as NewMuriStarterTaskStageInfo;
		}
	}


	protected override ICoreTaskConfig CreateTaskConfig()
	{
		if (IsHubManaged())
		{
			return CreateHubManagedTaskConfig();
		}

		// No dataset or trial file is set here, so those config members keep their defaults.
		return new MuriStarterTaskConfig {
			LoggingMeta = _loggingMeta,
			taskOnly = StageInfo.TaskOnly,
			enableAssessment = StageInfo.EnableAssessment,
			enablePractice = StageInfo.EnablePractice,
			enableRemedial = StageInfo.EnableRemedial,
			enableNewTutorial = StageInfo.TutorialMode,
			TimingConfig = new MuriStarterTimingConfig {
				itiDuration = StageInfo.ITIDuration,
				stimDisplayTime = StageInfo.StimulusDisplayTime,
				responseTimeOutTime = StageInfo.ResponseTimeOutTime,
				feedbackDuration = StageInfo.FeedbackDuration,
				fixedStimDuration = StageInfo.FixedStimDuration
			},
			feedbackSettings = StageInfo.FeedbackSettings,
			enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
			disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
			KeyboardConfig = new GeneralTaskResponseKeyboardInputConfig {
				keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
				keyListString = StageInfo.KeyboardInputs,
				keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
			},
			difficultyAlgorithm = StageInfo.Algorithm,
			itemSelector = StageInfo.ItemSelector
		};
	}

	protected override ICoreTaskConfig CreateHubManagedTaskConfig()
	{
		return null;
	}

    /// <summary>
    /// Must run before CreateTaskConfig, which copies _loggingMeta as it then stands.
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
