/*
 * Builds a MuriMultiTaskConfig from a NewMuriMultiTaskStageInfo for a new MuriMultiTaskController.
 * The config carries two sets of tutorial, practice and remedial flags and practice trials, the
 * second set marked 2. Its timing holds only an ITI, and it carries the logging meta that
 * SetLoggingMeta set. Under the hub, CreateTaskConfig returns CreateHubManagedTaskConfig's result,
 * which is null here.
 */
using NewMuri;
using JALVOTIA.Core;
using NewMuriMulti;
using Stimuli;
using UnityEngine;
using UnityEngine.Events;

public class NewMuriMultiTaskModePanel : MuriTaskModePanel
{
	protected override ICoreTaskController CreateController()
	{
		return new NewMuriMulti.MuriMultiTaskController();
	}

	/// <summary>
	/// There is no fallback, so this is null for other stage types and CreateTaskConfig then
	/// throws.
	/// </summary>
	protected NewMuriMultiTaskStageInfo StageInfo {
		get {
			return baseStageInfo as NewMuriMultiTaskStageInfo;
		}
	}


	protected override ICoreTaskConfig CreateTaskConfig()
	{
        if (IsHubManaged())
		{
			return CreateHubManagedTaskConfig();
		}

		return new MuriMultiTaskConfig {
            datasetId = StageInfo.DatasetId,
			LoggingMeta = _loggingMeta,
			taskOnly = StageInfo.TaskOnly,
			trialJsonFile = StageInfo.TrialJsonFile,
			enableAssessment = StageInfo.EnableAssessment,
			enableTutorial = StageInfo.EnableTutorial,
			enablePractice = StageInfo.EnablePractice,
			enableRemedial = StageInfo.EnableRemedial,
            enableTutorial2 = StageInfo.EnableTutorial2,
			enablePractice2 = StageInfo.EnablePractice2,
			enableRemedial2 = StageInfo.EnableRemedial2,
			enableNewTutorial = StageInfo.TutorialMode,
			feedbackSettings = StageInfo.FeedbackSettings,
			TimingConfig = new MuriMultiTimingConfig {
				itiDuration = StageInfo.ITIDuration,
			},
			fixedTrials = StageInfo.Trials,
			fixedPracticeTrials = StageInfo.PracticeTrials,
            fixedPracticeTrials2 = StageInfo.PracticeTrials2,
			practiceErrorsForRemedial = StageInfo.PracticeErrorsForRemedial
		};
	}

	protected override ICoreTaskConfig CreateHubManagedTaskConfig()
	{
		return null;
	}

    /// <summary>
    /// Must run before CreateTaskConfig, which copies _loggingMeta as it is at that moment.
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
