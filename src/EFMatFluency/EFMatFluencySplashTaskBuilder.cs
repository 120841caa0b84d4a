/*
 * Builds the splash stage. It has no task, stimulus or response view and no responder, loads no
 * dataset, and gives the base builder's algorithm config a stimulus count of zero. The stage is
 * carried by its intro, a splash mock-trial intro activity with a title, body and "Let's Go!"
 * button label. That intro uses the splash view elements from the controller, while the task view
 * elements point at the tutorial view elements.
 */
using System;
using Stimuli;
using TaskPattern;
using CoreSequence;
using EFMat;

namespace EFMatFluency
{
public class EFMatFluencySplashTaskBuilder : EFMatFluencyBaseTaskBuilder
{

// Override to configure Task Construction
protected override GeneralTaskBuilder BaseBuilder()
{
    var builder = base.BaseBuilder();
    // The task config is attached without setting its data source or dataset, unlike the practice
    // and assessment builders.
    builder.SetTaskConfig(_taskConfig);
    // SetAlgorithmConfig
    int stimsCount = 0;
    builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(stimsCount));
    return builder;
}

// Override to configure Task Construction
protected override GeneralTask UseTask()
{
    return new EFMatSplashTask();
}

// Override to configure Task Construction
protected override GeneralTaskView UseTaskView()
{
    return null;
}

// Override to configure Task Construction
protected override GeneralTaskView UseStimulusView()
{
    return null;
}

// Override to configure Task Construction
protected override GeneralTaskResponseView UseResponseView()
{
    return null;
}

// Override to configure Task Construction
protected override GeneralTaskResponder UseResponder()
{
    return null;
}

// Override to configure Task Construction
protected override ITaskViewElements UseTaskViewElements()
{
    return _viewElements.tutorialViewElements;
}

protected override ITaskActivity UseTaskIntro()
{
    return new MockTrialSplashActivityIntro();
}

protected override ITaskActivityConfig UseTaskIntroConfig()
{
    return new MockTrialActivityIntroConfig
    {
        infoViewConfig = new EFMatInfoViewConfig {
            title = "Math Challenge",
            body = "Solve math problems.",
            buttonLabel = "Let's Go!"
        },
        waitForClickToBegin = false,
        autoPlayDelay = 0.00f,
        activityControlsUFO = true,
        activityViewElements = _viewElements.mockTrialSplashViewElements,
        mockTrialProvider = new EFMatFluencyMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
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
