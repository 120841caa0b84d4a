using CoreNBack;
using EFMat;
using Stimuli;

namespace DorbeDex
{
    /// <summary>
    /// The panel of a RecollectNBackGamified stage: the CoreNBack task, run in the Garrerix n-back
    /// game scene, which GameSceneManager loads for the stage.
    /// </summary>
    public class RecollectNBackGamifiedTaskModePanel : CoreNBackTaskModePanel
    {
        private CoreNBackTaskConfig taskConfig;

        protected override EFMatGeneralTaskController CreateController()
        {
            taskConfig = CreateTaskConfig();
            return new RecollectNBackGamifiedTaskController().Configure(new CoreNBackTaskControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfig = taskConfig
            }) as RecollectNBackGamifiedTaskController;
        }

        protected override void StartController()
        {
            GameSceneManager.BeginTask((RecollectNBackGamifiedTaskStageInfo)baseStageInfo, taskConfig, _controller, () => ControllerDone(_controller), OnConfirmedQuit);
        }
    }
}
