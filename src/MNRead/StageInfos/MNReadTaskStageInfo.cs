/*
 * Each class attribute declares an editable field under a key with its label and start value, and
 * each property names that key in DisplayInputField; FeedbackTime and ResponseTimeoutTime are
 * given a minimum of 0. The sentence file is chosen from the MNReadTaskData choices.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Settings of the reading-speed stage, which the MNRead panel and bootstrapper copy into the
    /// task's config. Times are in seconds.
    /// </summary>
    [PropertyChoiceTitle("MNRead Task", "MNReadTask")]
    [PropertyChoiceInfo("Reading speed: sentences are shown one at a time and the reading time of each is measured.")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "MNRead Task")]
    [BoolDisplay("EnableTutorial", "Enable Tutorial", initialValue: true)]
    [BoolDisplay("EnableAssessment", "Enable Assessment", initialValue: true)]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", initialValue: 1.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("ResponseTimeoutTime", "Response Timeout Time", initialValue: 30.0, minValue: 0, valueDesignation: "s")]
    public class MNReadTaskStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Both flags start true, so a new stage runs tutorial and assessment.
        /// </summary>
        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnableAssessment")]
        public bool EnableAssessment { get; set; }

        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }
        /// <summary>
        /// Starts at 30 s; FeedbackTime starts at 1 s.
        /// </summary>
        [DisplayInputField("ResponseTimeoutTime")]
        public double ResponseTimeoutTime { get; set; }

        [PropertyGroupTitle("Sentence File"), AppendSelection(typeof(MNReadTaskData))]
        public MNReadTaskData TaskData { get; set; }

        public override string DisplayStageTypeText => "MNRead Task";

        /// <summary>
        /// StageLabel starts as "MNRead Task", the same text as DisplayStageTypeText, until it is
        /// edited.
        /// </summary>
        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;
    }
}
