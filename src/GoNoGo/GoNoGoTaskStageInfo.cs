using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// A GoNoGo stage of a battery. Its settings head the GoNoGo trial logs, and its type keys the
    /// context id the GoNoGo tutorial sequencing runs under.
    /// </summary>
    [PropertyChoiceTitle("GoNoGo Task", "GoNoGoTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "GoNoGo Task")]
    public class GoNoGoTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "GoNoGo Task";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;
    }
}
