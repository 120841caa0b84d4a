using System;
using GoNoGo;
using GoNoGoGamified;
using TaskPattern;

/// <summary>
/// Bootstraps a GoNoGo stage played as the runner game: the GoNoGo task config and the gamified
/// controller, run in the game scene that GameSceneManager loads for the stage.
/// </summary>
public class GoNoGoGamifiedTaskBootstrapper : GoNoGoTaskBootstrapper
{
    protected override ITaskController CreateController()
    {
        return new GoNoGoGamifiedTaskController().Configure(new GoNoGoTaskControllerConfig
        {
            viewElements = ViewElements,
            taskConfig = CreateTaskConfig()
        });
    }

    protected override void StartController()
    {
        GameSceneManager.BeginTask((Stimuli.GoNoGoGamifiedTaskStageInfo)stageInfo, taskConfig, controller, FinishTask, modePanel.OnConfirmedQuit);
    }

    public override void AbortTask(Action finishCallback)
    {
        GameSceneManager.AbortTask(finishCallback);
    }
}
