namespace Stimuli
{
    /// <summary>
    /// Base of the stages of the extended-reality psychophysics tasks, which
    /// XRPsysBaseTaskModePanel begins.
    /// </summary>
    public abstract class XRPsysBaseStageInfo : GeneralBatteryStageInfo
    {
    }
}
