/*
 * Declares the countermanding stage's editable settings as a battery stage. Each class-level
 * display attribute gives a field its label, start value and allowed range, and the
 * DisplayInputField attribute on a property repeats that field's name string, which pairs the two.
 * The enable flags and round counts cover three blocks (target, non-target and mixed), each with
 * tutorial, practice and remedial switches; only the first two have an assessment switch. The
 * TaskOnlyType dropdown names GetTaskOnlyType as a string for its choices. The three display
 * overrides supply the fixed stage type text and the user's label.
 */
using System.Collections.Generic;
using EFMatCongruency;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Settings of the EFMat countermanding stage (the yellow and blue alien game), which
    /// EFMatCountermandingTaskModePanel copies into the task's config. A yellow (target) alien is
    /// answered on its side, a blue (non-target) one on the other side. The rounds are trials per
    /// alien and side; durations are in seconds. A TaskOnlyType other than None runs that one
    /// block alone and ignores the enable flags.
    /// </summary>
    [PropertyChoiceTitle("EFMat Countermanding Task", "EFMatCountermandingTask")]
    [PropertyChoiceInfo("The EFMat Countermanding Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "EFMat Countermanding Task")]
    [EnumDropdownDisplay("TaskOnlyType", "Task Only Type", EFMatCongruencyTaskConfig.TaskOnlyType.None, "GetTaskOnlyType")]
    [BoolDisplay("EnableTargetTutorial", "Enable Target Tutorial", initialValue: true)]
    [BoolDisplay("EnableTargetPractice", "Enable Target Practice", initialValue: true)]
    [BoolDisplay("EnableTargetRemedial", "Enable Target Remedial", initialValue: true)]
    [BoolDisplay("EnableTargetAssessment", "Enable Target Assessment", initialValue: true)]
    [BoolDisplay("EnableNonTargetTutorial", "Enable Non Target Tutorial", initialValue: true)]
    [BoolDisplay("EnableNonTargetPractice", "Enable Non Target Practice", initialValue: true)]
    [BoolDisplay("EnableNonTargetRemedial", "Enable Non Target Remedial", initialValue: true)]
    [BoolDisplay("EnableNonTargetAssessment", "Enable Non Target Assessment", initialValue: true)]
    [BoolDisplay("EnableMixedTutorial", "Enable Mixed Tutorial", initialValue: true)]
    [BoolDisplay("EnableMixedPractice", "Enable Mixed Practice", initialValue: true)]
    [BoolDisplay("EnableMixedRemedial", "Enable Mixed Remedial", initialValue: true)]
    [IntFieldDisplay("NumPracticeRoundsEachSide", "Practice Rounds Each Side", initialValue: 2, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumTrainingRoundsEachSide", "Assessment Rounds Each Side", initialValue: 6, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumMixedPracticeLeftTargetRounds", "Num Mixed Practice Left Target Rounds", initialValue: 1, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumMixedPracticeRightTargetRounds", "Num Mixed Practice Right Target Rounds", initialValue: 1, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumMixedPracticeLeftNonTargetRounds", "Num Mixed Practice Left Non Target Rounds", initialValue: 1, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumMixedPracticeRightNonTargetRounds", "Num Mixed Practice Right Non Target Rounds", initialValue: 1, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumMixedLeftTargetRounds", "Num Mixed Left Target Rounds", initialValue: 6, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumMixedRightTargetRounds", "Num Mixed Right Target Rounds", initialValue: 6, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumMixedLeftNonTargetRounds", "Num Mixed Left Non Target Rounds", initialValue: 6, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("NumMixedRightNonTargetRounds", "Num Mixed Right Non Target Rounds", initialValue: 6, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Practice Errors For Remedial", initialValue: 1, minValue: 0, maxValue: 50)]
    [IntFieldDisplay("MixedPracticeErrorsForRemedial", "Mixed Practice Errors For Remedial", initialValue: 1, minValue: 0, maxValue: 50)]
    [DoubleFieldDisplay("ResponseTime", "Response Time", initialValue: 3.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", initialValue: 1.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    public class EFMatCountermandingTaskStageInfo : GeneralBatteryStageInfo
    {
        // Starts at None. Its choices come from GetTaskOnlyType, so any
        // EFMatCongruencyTaskConfig.TaskOnlyType value below MAX can be stored here.
        [DisplayInputField("TaskOnlyType")]
        public EFMatCongruencyTaskConfig.TaskOnlyType TaskOnlyType { get; set; }

        // Target block switches. All eleven block flags in this class (four target, four
        // non-target, three mixed) start true, so a fresh stage has every phase switched on.
        [DisplayInputField("EnableTargetTutorial")]
        public bool EnableTargetTutorial { get; set; }
        [DisplayInputField("EnableTargetPractice")]
        public bool EnableTargetPractice { get; set; }
        [DisplayInputField("EnableTargetRemedial")]
        public bool EnableTargetRemedial { get; set; }
        [DisplayInputField("EnableTargetAssessment")]
        public bool EnableTargetAssessment { get; set; }
        [DisplayInputField("EnableNonTargetTutorial")]
        public bool EnableNonTargetTutorial { get; set; }
        [DisplayInputField("EnableNonTargetPractice")]
        public bool EnableNonTargetPractice { get; set; }
        [DisplayInputField("EnableNonTargetRemedial")]
        public bool EnableNonTargetRemedial { get; set; }
        [DisplayInputField("EnableNonTargetAssessment")]
        public bool EnableNonTargetAssessment { get; set; }
        // The mixed block has tutorial, practice and remedial switches but no assessment switch;
        // its round counts are the NumMixed…Rounds fields below.
        [DisplayInputField("EnableMixedTutorial")]
        public bool EnableMixedTutorial { get; set; }
        [DisplayInputField("EnableMixedPractice")]
        public bool EnableMixedPractice { get; set; }
        [DisplayInputField("EnableMixedRemedial")]
        public bool EnableMixedRemedial { get; set; }
        // Practice trials per side for the single blocks, starting at 2. Every count in this class
        // has a display range of 0 to 50, so 0 is an allowed entry.
        [DisplayInputField("NumPracticeRoundsEachSide")]
        public int NumPracticeRoundsEachSide { get; set; }
        // Shown to the user as Assessment Rounds Each Side, although the property name says
        // Training. It starts at 6.
        [DisplayInputField("NumTrainingRoundsEachSide")]
        public int NumTrainingRoundsEachSide { get; set; }
        // Mixed practice is split by side and by alien kind. With the start value of 1 each, the
        // four counts add up to 4 mixed practice rounds.
        [DisplayInputField("NumMixedPracticeLeftTargetRounds")]
        public int NumMixedPracticeLeftTargetRounds { get; set; }
        [DisplayInputField("NumMixedPracticeRightTargetRounds")]
        public int NumMixedPracticeRightTargetRounds { get; set; }
        [DisplayInputField("NumMixedPracticeLeftNonTargetRounds")]
        public int NumMixedPracticeLeftNonTargetRounds { get; set; }
        [DisplayInputField("NumMixedPracticeRightNonTargetRounds")]
        public int NumMixedPracticeRightNonTargetRounds { get; set; }
        // The mixed assessment counts start at 6 each, which makes 24 across both sides and both
        // kinds.
        [DisplayInputField("NumMixedLeftTargetRounds")]
        public int NumMixedLeftTargetRounds { get; set; }
        [DisplayInputField("NumMixedRightTargetRounds")]
        public int NumMixedRightTargetRounds { get; set; }
        [DisplayInputField("NumMixedLeftNonTargetRounds")]
        public int NumMixedLeftNonTargetRounds { get; set; }
        [DisplayInputField("NumMixedRightNonTargetRounds")]
        public int NumMixedRightNonTargetRounds { get; set; }
        // Error count tied to remedial for single-block practice, starting at 1.
        // MixedPracticeErrorsForRemedial below is the matching setting for mixed practice and has
        // the same start and range.
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }
        [DisplayInputField("MixedPracticeErrorsForRemedial")]
        public int MixedPracticeErrorsForRemedial { get; set; }
        // Seconds. The display sets only a lower bound of 0 and no upper bound. It starts at 3.0,
        // shorter than the 15.0 the flanker and rule switch stages start with.
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }
        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }
        // The inter-trial interval in seconds, starting at 0.5. Like the other durations, it has
        // only a lower bound of 0.
        [DisplayInputField("ITITime")]
        public double ITITime { get; set; }

        // Fixed text, the same string as the PropertyChoiceTitle name and the StageLabel start
        // value. It still names the kind of stage after the user edits the label.
        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Countermanding Task";
            }
        }

        // DisplayText and DisplayName both return the inherited StageLabel, so editing the label
        // changes both.
        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// The full run and the nine single blocks the countermanding tasks build.
        /// </summary>
        public static List<ValueNamePair> GetTaskOnlyType()
        {
            var pairs = new List<ValueNamePair>();
            // Steps through the enum as integers from None up to but not including MAX, so MAX
            // itself is never listed. This needs None to be the lowest value and MAX to sit above
            // every real member. An integer gap between them would still get a pair.
            for (var type = EFMatCongruencyTaskConfig.TaskOnlyType.None; type < EFMatCongruencyTaskConfig.TaskOnlyType.MAX; type++)
            {
                // The stored value is the enum's int and the shown name is its ToString. A gap
                // value would therefore show as digits rather than a member name.
                pairs.Add(new ValueNamePair((int)type, type.ToString()));
            }
            return pairs;
        }
    }
}
