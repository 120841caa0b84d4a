namespace Stimuli
{
    /// <summary>
    /// The stage type whose context the SMET task's controller and tutorial run under. No panel
    /// or battery runs SMET yet.
    /// </summary>
    public class SMETTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "SMET Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }
}
