using Algorithm.ItemSelector;
using NewMNRead;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// The stage of the newer reading-speed task; its loggers write it with every log. The panel
    /// hands its sentence file, display options and sentence order to the task.
    /// </summary>
    [PropertyChoiceTitle("New MNRead Task", "NewMNReadTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "New MNRead Task")]
    public class NewMNReadTaskStageInfo : GeneralBatteryStageInfo
    {
        [PropertyGroupTitle("Sentence File"), AppendSelection(typeof(MNReadTaskData))]
        public MNReadTaskData TaskData { get; set; }

        [PropertyGroupTitle("Stimulus Display Options"), AppendSelection(typeof(NewMNReadFontDisplayOptions))]
        public INewMNReadStimulusDisplayOptions StimulusDisplayOptions { get; set; }

        [PropertyGroupTitle("Sentence Selection"),
         AppendSelection(
             typeof(InOrderItemSelector),
             typeof(ReverseOrderItemSelector),
             typeof(RandomWithReplacementItemSelector))]
        public IItemSelector ItemSelector { get; set; }

        public override string DisplayStageTypeText => "New MNRead Task";

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;
    }
}
