namespace Integrations.EyeTracker
{
    /// <summary>
    /// What an eye tracking start stage does with a log already open: open a new one only when
    /// the filename tag changes, always open a new one, or always keep the open one.
    /// </summary>
    public enum EyeTrackingLogBehavior
    {
        NewOnTagChange = 0,
        AlwaysNew,
        AlwaysKeep
    }
}
