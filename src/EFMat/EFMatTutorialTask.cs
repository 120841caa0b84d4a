using TaskPattern;

namespace EFMat
{
/// <summary>
/// A stage that only plays its intro (the tutorial demonstration) and outro: it has no trials.
/// </summary>
public class EFMatTutorialTask : GeneralTask
{
    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
    {
        return null;
    }
}

/// <summary>
/// A splash stage: its intro screen and outro, no trials and no logs.
/// </summary>
public class EFMatSplashTask : GeneralTask
{
    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
    {
        return null;
    }

    protected override void FinalizeLoggers()
    {
    }
}

/// <summary>The stimulus view of a tutorial stage, which runs no trials.</summary>
public class EFMatTutorialStimulusView : GeneralTaskView
{
}

/// <summary>The response view of a tutorial stage, which runs no trials.</summary>
public class EFMatTutorialResponseView : GeneralTaskResponseView
{
}
}
