/*
 * Assessment builder for task-only mode. It keeps the assessment's BaseBuilder and "assessment"
 * dataset, swaps in a task-only task view, and returns no intro activity. Its intro config, view
 * and view elements are still supplied. The intro config matches the tutorial builder's, including
 * the mock-trial activity provider and autoContinueAfterDelay off.
 */
using Stimuli;
using TaskPattern;
using UnityEngine;
using CircularQueue;
using CoreSequence;
using EFMat;

namespace EFMatFluency
{
public class EFMatFluencyTaskOnlyTaskBuilder : EFMatFluencyAssessmentTaskBuilder
{

// Override to configure Task Construction
protected override GeneralTaskView UseTaskView()
{
    return new EFMatFluencyTaskOnlyView();
}

/// <summary>
/// Same dataset key as the parent assessment builder.
/// </summary>
protected override EFMatFluencyDataset UseDataset(EFMatFluencyDataSource dataSource)
{
    return dataSource.DatasetWithKey("assessment");
}


protected override ITaskActivity UseTaskIntro()
{
    return null;
}


protected override ITaskActivityConfig UseTaskIntroConfig()
{
    return new MockTrialActivityIntroConfig
    {
        infoViewConfig = new EFMatInfoViewConfig {
            title = "Quickly solve problems.",
            body = "\nI'll show you.",
            buttonLabel = "Let's Go!",
            autoContinueAfterDelay = false
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0.00f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialTutorialViewElements,
        mockTrialProvider = new EFMatFluencyMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements),
        activityProvider = new EFMatFluencyMockTrialActivityProivder()
    };
}

protected override TaskPattern.ITaskView UseTaskIntroView() {
    return new MockTrialActivityIntroView();
}

protected override ITaskViewElements UseTaskIntroViewElements()
{
    return _viewElements.introViewElements;
}

}

}
