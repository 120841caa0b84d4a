/*
 * Turns a MatchToSampleTaskStageInfo into a MatchToSampleTaskConfig for a new
 * MatchToSampleTaskController. SetLoggingMeta fills _loggingMeta first, and CreateTaskConfig then
 * copies that meta along with the stage's flags, timings, feedback, keyboard, selection and
 * stimulus settings. It also looks up the dataset asset through the view elements' collection.
 * Under the hub, CreateTaskConfig returns the result of CreateHubManagedTaskConfig, which here is
 * null.
 */
using NewMuri;
using Stimuli;
using UnityEngine;
using UnityEngine.Events;
using JALVOTIA.Core;
using MatchToSample;

public class MatchToSampleTaskModePanel : MuriTaskModePanel
{
	/// <summary>
	/// This is a direct cast, so it throws InvalidCastException when ControllerViewElements holds
	/// another type; both dataset lookups go through it.
	/// </summary>
	protected MatchToSampleTaskControllerViewElements matchToSampleControllerViewElements
	{
		get
		{
			return (MatchToSampleTaskControllerViewElements)ControllerViewElements;
		}
	}

	/// <summary>
	/// Uses as, so this is null for any other stage type, and CreateTaskConfig then throws on its
	/// first member read.
	/// </summary>
	protected MatchToSampleTaskStageInfo StageInfo {
		get {
			return baseStageInfo as MatchToSampleTaskStageInfo;
		}
	}

	protected override ICoreTaskConfig CreateTaskConfig()
	{	
		if (IsHubManaged())
		{
			return CreateHubManagedTaskConfig();
		}
		
		// The dataset key is Datasets when that is not empty, else DatasetId; with Datasets "A"
		// and DatasetId "B" the config gets asset A. Five timing values are cast to float, while
		// FixedStimDuration is passed unchanged.
		return new MatchToSampleTaskConfig {
			LoggingMeta = _loggingMeta,
			taskOnly = StageInfo.TaskOnly,
			enableAssessment = StageInfo.EnableAssessment,
			enablePractice = StageInfo.EnablePractice,
			enableRemedial = StageInfo.EnableRemedial,
			enableNewTutorial = StageInfo.TutorialMode,
			TimingConfig = new MatchToSampleTimingConfig {
				itiDuration = (float)StageInfo.ITIDuration,
				stimDisplayTime = (float)StageInfo.StimulusDisplayTime,
				delayDuration = (float)StageInfo.DelayDuration,
				responseTimeOutTime = (float)StageInfo.ResponseTimeOutTime,
				feedbackDuration = (float)StageInfo.FeedbackDuration,
				fixedStimDuration = StageInfo.FixedStimDuration
			},
			feedbackSettings = StageInfo.FeedbackSettings,
			useFeedbackContinueButton = StageInfo.UseFeedbackContinueButton,
			enabledResponseButtonOpacity = StageInfo.EnabledResponseButtonOpacity,
			disabledResponseButtonOpacity = StageInfo.DisabledResponseButtonOpacity,
			KeyboardConfig = new GeneralTaskResponseKeyboardInputConfig {
				keyboardInputsEnabled = StageInfo.UsingKeyboardInputs,
				keyListString = "",
				keyLabelsEnabled = StageInfo.UsingKeyboardTextLabels
			},
			DatasetSourceAsset = matchToSampleControllerViewElements.datasetSourceCollectionAsset.GetAsset((StageInfo.Datasets != "" ? StageInfo.Datasets : StageInfo.DatasetId)),
			useDifficultyAlgorithm = StageInfo.UseDifficultyAlgorithm,
			itemSelector = StageInfo.ItemSelector,
			difficultyAlgorithm = StageInfo.Algorithm,
			useSubmitButton = StageInfo.UseSubmitButton,
			submitButtonText = StageInfo.SubmitButtonText,
			enableSkip = StageInfo.EnableSkip,
			skipButtonKey = StageInfo.SkipButtonKey,
			StimulusOptions = StageInfo.StimulusOption,
			ResponseOptions = StageInfo.ResponseOption,
			disableResponseDuringStim = StageInfo.DisableResponseDuringStim,
			terminateAfterNTrials = StageInfo.TerminateAfterNTrials,
			MasterVolume = (float)StageInfo.MasterVolume
		};
	}

	protected override ICoreTaskConfig CreateHubManagedTaskConfig()
	{
		return null;
	}

    /// <summary>
    /// Serializes the stage passed in, whose parameter hides the baseStageInfo field, along with
    /// the script context. CreateTaskConfig copies whatever _loggingMeta holds when it runs, so
    /// this must run first.
    /// </summary>
    protected override void SetLoggingMeta(GeneralBatteryStageInfo baseStageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext)
    {
		_loggingMeta = new PartLoggingMeta {
			serializedBatteryStageInfo = baseStageInfo.Serialize(),
			serializedScriptingContext = scriptContext.Serialize()
		};
	}

	/// <summary>
	/// Calls OnConfirmedQuit at once, with no prompt in this class.
	/// </summary>
	public void TappedQuit() {
		OnConfirmedQuit();
    }

	/// <summary>
	/// Always looks up by DatasetId and ignores Datasets; in the example above it returns B while
	/// the config holds A.
	/// </summary>
	public MatchToSampleDatasetSourceAsset GetMatchToSampleDatasetSourceAsset()
	{
		return matchToSampleControllerViewElements.datasetSourceCollectionAsset.GetAsset(StageInfo.DatasetId);
	}

	protected override ICoreTaskController CreateController()
	{
		return new MatchToSampleTaskController();
	}
}
