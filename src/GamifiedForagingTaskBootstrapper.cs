/*
 * Foraging bootstrapper that overrides controller creation, start and abort with the same steps as
 * its base class. It builds a controller with a gamified tasks builder, then starts and aborts it
 * through the game scene manager.
 */
using System;
using _Tasks._EFMat.Shared.GTP;
using ForagingTask;
using TaskPattern;

public class GamifiedForagingTaskBootstrapper : ForagingTaskBootstrapper
{
	/// <summary>
	/// The config is built once, so the controller and the tasks builder share a single task
	/// config.
	/// </summary>
	protected override TaskPattern.ITaskController CreateController()
	{
		var controllerConfig = new ForagingTaskControllerConfig
		{
			viewElements = (ForagingTaskControllerViewElements) cvq,
			taskConfig = CreateTaskConfig(),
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
		GameSceneManager.BeginTask(stageInfo, taskConfig, controller, this.FinishTask, modePanel.OnConfirmedQuit);
	}

	public override void AbortTask(Action finishCallback)
	{
		GameSceneManager.AbortTask(finishCallback);
	}
}
