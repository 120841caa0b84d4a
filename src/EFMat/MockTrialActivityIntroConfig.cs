using TaskPattern;

namespace EFMat
{
public class MockTrialActivityIntroConfig : EFMatTroActivityConfig
{
    /// <summary>The intro's texts and button.</summary>
    public EFMatInfoViewConfig infoViewConfig;
    /// <summary>The intro ends on a tap on the mock trial instead of the info view's button.</summary>
    public bool waitForClickToBegin;
    /// <summary>Seconds between the intro's end and the first trial.</summary>
    public float autoPlayDelay;
    public bool activityControlsUFO;
    public MockTrialProvider mockTrialProvider;
    /// <summary>When set, the intro plays this provider's mock trial activity instead of its own info screen.</summary>
    public MockTrialActivityProvider activityProvider;
}
}
