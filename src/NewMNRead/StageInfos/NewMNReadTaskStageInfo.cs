using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// The stage of the newer reading-speed task; its loggers write it with every log.
    /// </summary>
    [PropertyChoiceTitle("New MNRead Task", "NewMNReadTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "New MNRead Task")]
    public class NewMNReadTaskStageInfo : GeneralBatteryStageInfo
    {
        public override string DisplayStageTypeText => "New MNRead Task";

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;
    }
}
