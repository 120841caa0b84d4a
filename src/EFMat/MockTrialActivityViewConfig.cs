using TaskPattern;

namespace EFMat
{
public class MockTrialActivityViewConfig : ITaskViewConfig
{
    /// <summary>The view reports done this long after it is presented.</summary>
    public bool autoContinueAfterDelay;
    public float autoContinueDelayDuration = 2f;
    /// <summary>The view reports done when its sequences have played.</summary>
    public bool autoContinueAfterSequences;
    /// <summary>The view reports done only on a tap on the mock trial's continue button.</summary>
    public bool waitForUserToContinue;

    public EFMatInfoViewConfig infoViewConfig;
}
}
