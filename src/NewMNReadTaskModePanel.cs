using EFMat;
using NewMNRead;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using Stimuli;
using TaskPattern;
using UnityEngine;

/// <summary>
/// Panel of the newer reading-speed task: builds its controller from the stage, the script context
/// and the sentence file. The sentences get smaller until the reader can no longer read them, so
/// the stage ends at the stop button: the task logs the stop and its summary, and the battery goes
/// on.
/// </summary>
public class NewMNReadTaskModePanel : ModePanel
{
	[SerializeField] protected NewMNReadTaskControllerViewElements controllerViewElements;
	[SerializeField] protected QuitPanelViewElements quitPanelViewElements;

	protected QuitPanel _quitPanel;
	protected NewMNReadTaskController _controller;

	public void BeginTask(NewMNReadTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
	{
		// Reading FilePath first puts the shipped sentences in the cache when the file was never
		// fetched.
		Debug.Log($"[NewMNReadTaskModePanel] Sentences: {stageInfo.TaskData.FilePath}");
		_controller = new NewMNReadTaskController();
		_controller.Configure(new NewMNReadTaskControllerConfig {
			viewElements = controllerViewElements,
			taskConfig = new NewMNReadTaskConfig {
				BuilderConfig = new NewMNReadTaskBuilderConfig(stageInfo, null, scriptContext),
				RawDownloadedTaskData = stageInfo.TaskData,
				StimulusDisplayOptions = stageInfo.StimulusDisplayOptions,
				ItemSelector = stageInfo.ItemSelector,
				TimingConfig = new GeneralTaskTimingConfig()
			}
		});
		_controller.Begin(_ => FinishTask());

		_quitPanel ??= new QuitPanel();
		_quitPanel.Present(true, quitPanelViewElements, () => _controller.Cancel());
	}

	protected virtual void FinishTask()
	{
		_quitPanel?.Dismiss();
		BatteryManager.AdvanceBatteryStage();
	}

	public override void FocusAcquired()
	{
	}

	public override void FocusLost()
	{
	}
}
