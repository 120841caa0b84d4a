using System;
using DirectionTask;
using TaskPattern;

/// <summary>
/// Bootstraps the direction runner: the direction task's config and controller, with the gamified
/// tasks (their views hand the trials to the game), begun in the stage's game scene through
/// GameSceneManager. A quit unloads the scene.
/// </summary>
public class DirectionGamifiedTaskBootstrapper : DirectionTaskBootstrapper
{
    protected override ITaskController CreateController()
    {
        var controllerConfig = new DirectionTaskControllerConfig
        {
            viewElements = (DirectionTaskControllerViewElements)cvq,
            taskConfig = CreateTaskConfig()
        };
        return new DirectionTaskController
            {
                tasksBuilder = new GamifiedDirectionTaskTasks
                {
                    ViewElements = controllerConfig.viewElements,
                    TaskConfig = controllerConfig.taskConfig
                }
            }
            .Configure(controllerConfig);
    }

    protected override void StartController()
    {
        GameSceneManager.BeginTask((DirectionGamifiedTaskStageInfo)stageInfo, taskConfig, controller, FinishTask, modePanel.OnConfirmedQuit);
    }

    public override void AbortTask(Action finishCallback)
    {
        GameSceneManager.AbortTask(finishCallback);
    }
}
