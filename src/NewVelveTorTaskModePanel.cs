/*
 * Builds a VelveTorTaskConfig for a new VelveTorTaskController in one of two ways. Off the hub,
 * CreateTaskConfig copies each setting from the NewVelveTorTaskStageInfo. Under the hub,
 * CreateHubManagedTaskConfig mixes the hub stage's fields with the part-type default that
 * StageInfo then returns. SetLoggingMeta must run before either path so the config carries this
 * stage's _loggingMeta.
 */
using NewMuri;
using Stimuli;
using UnityEngine;
using UnityEngine.Events;
using JALVOTIA.Core;
using NewVelveTor;

public class NewVelveTorTaskModePanel : SquaredTaskModePanel
{
	protected override ICoreTaskController CreateController()
	{
		return new NewVelveTor.VelveTorTaskController();
	}

	/// <summary>
	/// The stage as a NewVelveTorTaskStageInfo; under the hub, a default one of that type
	/// (HubPartStageInfo), whose settings the hub's own override.
	/// </summary>
	protected NewVelveTorTaskStageInfo StageInfo {
		get {
			return baseStageInfo as NewVelveTorTaskStageInfo ?? HubPartStageInfo<NewVelveTorTaskStageInfo>();
		}
	}

	protected override ICoreTaskConfig CreateTaskConfig()
	{	
		if (IsHubManaged())
		{
			return CreateHubManagedTaskConfig();
		}

		// StageInfo is read afresh for every member. Only this path sets feedback, opacities,
		// trial count, selector, TimeConstraint, CompressedConfig and stimulusVerticalOffset.
		return new VelveTorTaskConfig {
			LoggingMeta = _loggingMeta,
			taskOnly = StageInfo.TaskOnly,
			enableAssessment = StageInfo.EnableAssessment,
			enableTutorial = StageInfo.EnableTutorial,
			enablePractice = StageInfo.EnablePractice,
			enableRemedial = StageInfo.EnableRemedial,
			enableNewTutorial = StageInfo.TutorialMode,
			TimingConfig = new VelveTorTimingConfig {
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
			PracticeErrorsForRemedial = StageInfo.PracticeErrorsForRemedial,
			SelectorAlgorithm = StageInfo.Algorithm,
			TimeConstraint = StageInfo.TimeConstraint,
			datasetId = StageInfo.DatasetId,
			trialJsonFile = StageInfo.TrialJsonFile,
			CompressedConfig = CompressedConfig(),
			stimulusVerticalOffset = StageInfo.StimulusVerticalOffset
		};
	}

	/// <summary>
	/// The flags and trial lists come from the StroopSquared-prefixed hub fields; the dataset is
	/// "default", and trialJsonFile keeps the config type's default.
	/// </summary>
	protected override ICoreTaskConfig CreateHubManagedTaskConfig()
	{
		// Lowercase stageInfo is the hub stage and uppercase StageInfo is the part-type default.
		// If the stage is not a NewMuriHubTaskStageInfo, stageInfo is null and the first read
		// throws.
		NewMuriHubTaskStageInfo stageInfo = baseStageInfo as NewMuriHubTaskStageInfo;

		// ITIDuration and TrialTimeoutTime come from the hub stage, while the keyboard settings
		// and enableNewTutorial come from the part default. enableAssessment, feedbackDuration and
		// responseTimeoutTime keep the config type's defaults.
		return new VelveTorTaskConfig {
			LoggingMeta = _loggingMeta,
			taskOnly = stageInfo.StroopSquaredTaskOnly,
			enableTutorial = stageInfo.StroopSquaredEnableTutorial,
			enablePractice = stageInfo.StroopSquaredEnablePractice,
			enableRemedial = stageInfo.StroopSquaredEnableRemedial,
			enableNewTutorial = StageInfo.TutorialMode,
			TimingConfig = new VelveTorTimingConfig {
				itiDuration = stageInfo.ITIDuration,
				trialTimeoutTime = stageInfo.TrialTimeoutTime
			},
			KeyboardConfig = new GeneralTaskResponseKeyboardInputConfig {
				keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
				keyListString = StageInfo.KeyboardInputs,
				keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
			},
			fixedTrials = stageInfo.StroopSquaredTrials,
			fixedPracticeTrials = stageInfo.StroopSquaredPracticeTrials,
			datasetId = "default"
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
