/*
 * Sets up and runs a foraging task through the hooks of the base bootstrapper. InitializeAlgorithm
 * loads the stage info and restores any saved algorithm state. BeforeCreateControllerWithCallback
 * picks the dataset JSON override. CreateController builds the task config from both and wraps it
 * in a controller, so the stage info has to be loaded before a controller is created.
 * StartController hands stage info, config and controller to the game scene manager, and
 * OnTaskFinished stores the algorithm state when the stage asks for it.
 */
using System;
using System.Collections.Generic;
using _TelmeMexCore.VoiceTaskDataSystem;
using _Tasks._EFMat.Shared.GTP;
using ForagingTask;
using LightJson;

using TaskPattern;

public class ForagingTaskBootstrapper : GeneralTaskBootstrapper
{
	protected ForagingTaskStageInfo stageInfo;
	protected ForagingTaskConfig taskConfig;
	private JsonValue datasetSourceJsonOverride;

	public static VoiceTaskJsonDataSet VoiceTaskJsonDataSet;

	protected ForagingTaskConfig CreateTaskConfig()
	{
		// Without assessment info the config falls back to CreateDefaultTaskConfig. Otherwise the
		// algorithm, tutorial flag and dataset id come from the stage info and the asset set from
		// the view elements. The result is also kept in taskConfig for StartController.
		taskConfig = assessmentInfo != null ? new ForagingTaskConfig
		{
			Algorithm = this.stageInfo.Algorithm,
			EnableTutorial = this.stageInfo.EnableTutorial,
			TimingConfig = new ForagingTaskTimingConfig
			{
				trialTimeoutTime = 5f,
				cueTime = 5f
			},
			AssessmentInfo = this.assessmentInfo,
			BuilderConfig = new ForagingTaskBuilderConfig(this.stageInfo, this.assessmentInfo, this.scriptContext),
			DatasetId = this.stageInfo.DatasetId,
			DatasetSourceJsonOverride = this.datasetSourceJsonOverride,
			DatasetSourceAssetSet = ((ForagingTaskControllerViewElements)cvq).datasetSourceAssetSet
		} : CreateDefaultTaskConfig();
		// Each call overwrites the static data set, which is shared by all instances, with a new
		// one built from an empty JsonValue.
		VoiceTaskJsonDataSet = new BKBTaskJsonDataSet(new JsonValue(), true);
		return taskConfig;
	}

	/// <summary>
	/// Fallback config: an adaptive scan algorithm with the tutorial on, and no dataset id,
	/// override or asset set.
	/// </summary>
	private ForagingTaskConfig CreateDefaultTaskConfig()
	{
		return new ForagingTaskConfig
		{
			TimingConfig = new ForagingTaskTimingConfig
			{
				trialTimeoutTime = 5f,
				cueTime = 5f
			},
			Algorithm = new TaskPattern.Algorithm.AdaptiveScan.AdaptiveScanAlgorithmGtp(),
			AssessmentInfo = this.assessmentInfo,
			EnableTutorial = true,
			BuilderConfig = new ForagingTaskBuilderConfig(this.stageInfo, this.assessmentInfo, this.scriptContext)
		};
	}

	protected override void InitializeAlgorithm()
	{
		this.stageInfo = GtpHelper.CastToConcreteType<ForagingTaskStageInfo>(this.cvr);
		// Saved state is read only when saving is on and reset is off. Otherwise an empty
		// LightJson value, which is null, takes its place and the IsNull check below skips the
		// restore.
		JsonValue savedState =
			this.stageInfo.SaveAlgorithmState && !this.stageInfo.ResetAlgorithmState
				? GetSavedAlgorithmState(this.stageInfo.AlgorithmKey)
				: new JsonValue();
		// The algorithm is initialized with 0.5 before any restore, so saved state is applied on
		// top of a fresh start.
		this.stageInfo.Algorithm.Initialize(0.5);
		if (savedState.IsNull) return;
		// Only algorithms that implement the serializable interface take the saved state; any
		// other algorithm keeps its fresh initialization.
		switch (this.stageInfo.Algorithm)
		{
			case Algorithm.AdaptiveDifficultyAlgorithm.ISerializableAdaptiveDifficultyAlgorithm sd:
				sd.DeserializeState(savedState, true);
				break;
		}
	}

	protected override void CheckAlgorithmStatus()
	{
		((RALNOFEN.Parameters.IControlSource)this.stageInfo.Algorithm).RegisterControlledParameters(new List<RALNOFEN.Parameters.ControlledParameterTemplate>());
	}

	protected override void BeforeCreateControllerWithCallback(Action finishedCallback)
	{
		// A blank or whitespace URL means there is no external task data, so the override is an
		// empty JsonValue; otherwise the processed data is used. The callback then runs at once.
		this.datasetSourceJsonOverride = string.IsNullOrWhiteSpace(this.stageInfo.TaskDataJson.URL)
			? new JsonValue() : this.stageInfo.TaskDataJson.ProcessedData;
		finishedCallback();
	}

	/// <summary>
	/// The config is built once, and its view elements and task config are shared by the controller
	/// config and the tasks builder.
	/// </summary>
	protected override ITaskController CreateController()
	{
		var controllerConfig = new ForagingTaskControllerConfig
		{
			viewElements = (ForagingTaskControllerViewElements)this.cvq,
			taskConfig = CreateTaskConfig()
		};
		return new ForagingTaskController
			{
				tasksBuilder = new GamifiedForagingTaskTasks
				{
					ViewElements = controllerConfig.viewElements,
					TaskConfig = controllerConfig.taskConfig
				}
			}
			.Configure(controllerConfig);
	}

	protected override void StartController()
	{
		GameSceneManager.BeginTask(this.stageInfo, taskConfig, controller, FinishTask, modePanel.OnConfirmedQuit);
	}

	public override void AbortTask(Action finishCallback)
	{
		GameSceneManager.AbortTask(finishCallback);
	}

	protected override void OnTaskFinished()
	{
		// Saving uses the same AlgorithmKey that InitializeAlgorithm reads, so a later run can
		// restore this state.
		if (this.stageInfo.SaveAlgorithmState)
			SaveAlgorithmState(this.stageInfo.Algorithm, this.stageInfo.AlgorithmKey, null);
	}
}
