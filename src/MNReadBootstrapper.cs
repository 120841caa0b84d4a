/*
 * Standalone entry for MNRead. Before the controller exists it applies the default skin and finds
 * the scene's controller view elements. It then creates an MNReadNewTaskController with those
 * elements and a config built from the stage info's tutorial, assessment and feedback settings.
 * When the task finishes, the stage info writes its outputs into the script context.
 */
using RALNOFEN.IO;
using RALNOFEN.General.Algorithms;
using CoreTP;
using TaskPattern;
using UnityEngine;
using RALNOFEN.Parameters;
using JALVOTIA.Core;
using RALNOFEN.Scripting;
using NewMuriHub;
using Skin;
using Stimuli;
using MNRead;

public class MNReadBootstrapper : GeneralTaskBootstrapper
{
    private CoreTaskControllerViewElements controllerViewElements;

    protected override void BeforeCreateController()
    {
        ApplySkin();
    }

    protected override TaskPattern.ITaskController CreateController()
    {
        return new MNReadNewTaskController().Configure(
        new CoreTaskControllerConfig() { ViewElements = controllerViewElements, TaskConfig = CreateTaskConfig() }) as MNReadNewTaskController;
    }

    private MNReadNewTaskConfig CreateTaskConfig()
    {
        var taskInfo = (MNReadTaskStageInfo)cvr;

        return new MNReadNewTaskConfig()
        {
            enableTutorial = taskInfo.EnableTutorial,
            enableAssessment = taskInfo.EnableAssessment,
            TimingConfig = new MNReadNewTimingConfig()
            {
                feedbackTime = (float)taskInfo.FeedbackTime
            }
        };
    }

    protected override void OnTaskFinished()
    {
        SaveOutputs();
    }
    
    private void SaveOutputs()
    {
        var taskInfo = (MNReadTaskStageInfo)cvr;
        taskInfo.PopulateScriptContextOutputs(this.scriptContext);
    }

    private void ApplySkin()
    {
        var skinProvider = GameObject.Find("SkinProvider")?.GetComponent<SkinProvider>();
        // Without a SkinProvider the skin is skipped and controllerViewElements stays null, so the
        // controller is configured with no view elements.
        if (skinProvider == null)
        {
            return;
        }

        skinProvider.ApplySkin(SkinType.Default);
        // Looked up only after the skin has been applied.
        controllerViewElements = Object.FindFirstObjectByType<MNReadNewTaskControllerViewElements>();
    }

}
