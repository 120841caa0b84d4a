/*
 * Builds a DalbeViaTaskConfig for a new DalbeViaTaskController in one of two ways. Off the hub,
 * CreateTaskConfig copies each setting from the NewDalbeViaTaskStageInfo. Under the hub,
 * CreateHubManagedTaskConfig takes the flags and trial lists from the hub stage's Flanker-prefixed
 * fields. It takes the timing, keyboard and new-tutorial settings from StageInfo, which then falls
 * back to its default part stage. SetLoggingMeta must run before either path so the config carries
 * this stage's _loggingMeta.
 */
using NewMuri;
using Stimuli;
using UnityEngine;
using UnityEngine.Events;
using JALVOTIA.Core;
using NewDalbeVia;

public class NewDalbeViaTaskModePanel : SquaredTaskModePanel
{
	protected override ICoreTaskController CreateController()
	{
		return new NewDalbeVia.DalbeViaTaskController();
	}


	/// <summary>
	/// The stage as a NewDalbeViaTaskStageInfo; under the hub, a default one of that type
	/// (HubPartStageInfo), whose settings the hub's own override.
	/// </summary>
	protected NewDalbeViaTaskStageInfo StageInfo {
		get {
			return baseStageInfo as NewDalbeViaTaskStageInfo ?? HubPartStageInfo<NewDalbeViaTaskStageInfo>();
		}
	}


	protected override ICoreTaskConfig CreateTaskConfig()
	{	
		if (IsHubManaged())
		{
			return CreateHubManagedTaskConfig();
		}

		// StageInfo is read afresh for every member. FeedbackSettings, opacities, trial count,
		// selector, TimeConstraint, CompressedConfig and stimulusVerticalOffset are set only on
		// this path.
		return new DalbeViaTaskConfig {
			LoggingMeta = _loggingMeta,
			taskOnly = StageInfo.TaskOnly,
			enableAssessment = StageInfo.EnableAssessment,
			enableTutorial = StageInfo.EnableTutorial,
			enablePractice = StageInfo.EnablePractice,
			enableRemedial = StageInfo.EnableRemedial,
			enableNewTutorial = StageInfo.TutorialMode,
			TimingConfig = new DalbeViaTimingConfig {
				itiDuration = StageInfo.ITIDuration,
				responseTimeoutTime = StageInfo.ResponseTimeoutTime,
				feedbackDuration = StageInfo.FeedbackDuration
			},
			KeyboardConfig = new GeneralTaskResponseKeyboardInputConfig {
				keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
				keyListString = StageInfo.KeyboardInputs,
				keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
			},
			FeedbackSettings = StageInfo.FeedbackSettings,
			enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
			disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,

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

	protected override ICoreTaskConfig CreateHubManagedTaskConfig()
	{
		// The two names differ only by case: _stageInfo is the hub stage and StageInfo is the
		// part-type default. If the stage is not a NewMuriHubTaskStageInfo, _stageInfo is null and
		// the first Flanker read throws.
		var _stageInfo = baseStageInfo as NewMuriHubTaskStageInfo;
		// Members not set here, such as enableAssessment, FeedbackSettings and the trial-count and
		// selector settings, keep DalbeViaTaskConfig's defaults. datasetId is fixed to "default".
		return new DalbeViaTaskConfig {
			LoggingMeta = _loggingMeta,
			taskOnly = _stageInfo.FlankerTaskOnly,
			enableTutorial = _stageInfo.FlankerEnableTutorial,
			enablePractice = _stageInfo.FlankerEnablePractice,
			enableRemedial = _stageInfo.FlankerEnableRemedial,
			enableNewTutorial = StageInfo.TutorialMode,
			TimingConfig = new DalbeViaTimingConfig {
				itiDuration = StageInfo.ITIDuration,
				responseTimeoutTime = StageInfo.ResponseTimeoutTime,
				feedbackDuration = StageInfo.FeedbackDuration
			},
			KeyboardConfig = new GeneralTaskResponseKeyboardInputConfig {
				keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
				keyListString = StageInfo.KeyboardInputs,
				keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
			},
			fixedTrials = _stageInfo.FlankerTrials,
			fixedPracticeTrials = _stageInfo.FlankerPracticeTrials,
			datasetId = "default",
			trialJsonFile = ""
		};
	}

	

    /// <summary>
    /// Serializes the stage passed in, whose parameter hides the baseStageInfo field, together with
    /// the script context.
    /// </summary>
    protected override void SetLoggingMeta(GeneralBatteryStageInfo baseStageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext)
    {
		_loggingMeta = new PartLoggingMeta {
			serializedBatteryStageInfo = baseStageInfo.Serialize(),
			serializedScriptingContext = scriptContext.Serialize()
		};
	}

	/// <summary>
	/// Calls OnConfirmedQuit directly, with no prompt in this class.
	/// </summary>
	public void TappedQuit() {
		OnConfirmedQuit();
    }
	
}
