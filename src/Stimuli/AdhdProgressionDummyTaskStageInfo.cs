namespace Stimuli
{
    /// <summary>
    /// The stage the ADHD progression runs before each real stage (and first), as a loading step:
    /// it ends a frame after it begins. It is made in code, never loaded from a battery.
    /// </summary>
    public class AdhdProgressionDummyTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "Adhd Progression Dummy Task";
        public override string DisplayText => DisplayStageTypeText;
        public override string DisplayName => DisplayStageTypeText;
    }
}
