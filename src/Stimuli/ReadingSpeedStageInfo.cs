/*
 * Settings for a reading-speed stage: the story text to read, a delay in milliseconds that the
 * editor starts at 250 and keeps at 0 or more, and a tutorial switch. The stage label is shown as
 * its name.
 */
using RALNOFEN.Parameters;

//Generic battery stage
namespace Stimuli
{
    [PropertyChoiceTitle("EPEET: Reading Speed", "ReadingSpeed")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "Reading Speed")]
    [MultiLineStringFieldDisplay("Story", "Story")]
    [IntFieldDisplay("Delay", "Delay", initialValue: 250, minValue: 0, valueDesignation: "ms")]
    [BoolDisplay("EnableTutorial", "Enable Tutorial", initialValue: false)]
    public class ReadingSpeedStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("Story")]
        public string Story { get; set; }

        [DisplayInputField("Delay")]
        public int Delay { get; set; } = 0;

        public override string DisplayStageTypeText => "Reading Speed";

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; } = false;
    }
}
