/*
 * Builds the tutorial stage of the full sequence. Like the splash builder, it attaches the task
 * config without a dataset, sizes the algorithm for zero stimuli, and has no task view or
 * responder. It does create tutorial response views, as two separate instances filling both the
 * stimulus and response slots, fed by the task view's stimulus and response elements. The intro is
 * a mock-trial intro activity with a "Let's Go!" button label, autoContinueAfterDelay off and a
 * mock-trial activity provider.
 */
using Stimuli;
using TaskPattern;
using CoreSequence;
using EFMat;

namespace EFMatFluency
{
public class EFMatFluencyTutorialTaskBuilder : EFMatFluencyBaseTaskBuilder
{


// Override to configure Task Construction
protected override GeneralTaskBuilder BaseBuilder()
{
    var builder = base.BaseBuilder();
    builder.SetTaskConfig(_taskConfig);
    // SetAlgorithmConfig
    int stimsCount = 0;
    builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(stimsCount));
    return builder;
}

// Override to configure Task Construction
protected override GeneralTask UseTask()
{
    return new EFMatFluencyTutorialTask();
}

// Override to configure Task Construction
protected override GeneralTaskView UseTaskView()
{
    return null;
}

// Override to configure Task Construction
protected override GeneralTaskView UseStimulusView()
{
    return new EFMatFluencyTutorialResponseView();
}

// Override to configure Task Construction
protected override GeneralTaskResponseView UseResponseView()
{
    return new EFMatFluencyTutorialResponseView();
}

// Override to configure Task Construction
protected override GeneralTaskResponder UseResponder()
{
    return null;
}

// Override to configure Task Construction
protected override ITaskViewElements UseTaskViewElements()
{
    // Task view elements are the tutorial elements, while stimulus and response elements below
    // come from the regular task view elements.
    return _viewElements.tutorialViewElements;
}

// Override to configure Task Construction
protected override ITaskViewElements UseStimulusViewElements()
{
    return _viewElements.taskViewElements.stimulusViewElements;
}

// Override to configure Task Construction
protected override ITaskViewElements UseResponseViewElements()
{
    return _viewElements.taskViewElements.responseViewElements;
}

protected override ITaskActivity UseTaskIntro()
{
    return new MockTrialActivityIntro();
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
