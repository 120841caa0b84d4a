/*
 * Declares the flanker stage's editable settings. Class-level display attributes give each field
 * its label, start value and range, and each property's DisplayInputField repeats the name that
 * pairs it with one. Unlike the countermanding stage, TaskOnlyType starts at Full, and its
 * dropdown offers only the four entries GetTaskOnlyType returns. A second dropdown picks the
 * stimulus set through GetStimType. Timing, jitter and layout sizes are plain doubles, and
 * Algorithm holds the assessment's sequence generator, chosen from the four types listed on it.
 */
using System.Collections.Generic;
using EFMatCongruency;
using RALNOFEN.Parameters;
using SequenceGeneratorAlgorithm;

namespace Stimuli
{
    /// <summary>
    /// Settings of the flanker stage, which EFMatFlankerTaskModePanel copies into the task's
    /// config. Durations are in seconds; the trial order of the assessment comes from the chosen
    /// sequence generator, practice and remedial always use the practice generator.
    /// </summary>
    [PropertyChoiceTitle("EFMat Flanker Task", "EFMatFlankerTask")]
    [PropertyChoiceInfo("The EFMat Flanker Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "EFMat Flanker Task")]
    [EnumDropdownDisplay("TaskOnlyType", "Task Only Type", EFMatCongruencyTaskConfig.TaskOnlyType.Full, "GetTaskOnlyType")]
    [EnumDropdownDisplay("StimType", "Stim Type", EFMatCongruencyDatasetItem.StimType.Shapes, "GetStimType")]
    [BoolDisplay("EnableNewTutorial", "Enable New Tutorial", initialValue: false)]
    [BoolDisplay("EnableTutorial", "Enable Tutorial", initialValue: true)]
    [BoolDisplay("EnablePractice", "Enable Practice", initialValue: true)]
    [BoolDisplay("EnableRemedial", "Enable Remedial", initialValue: true)]
    [IntFieldDisplay("PracticeRoundsPerStim", "Practice Rounds Per Stim", initialValue: 1, minValue: 1, maxValue: 50)]
    [IntFieldDisplay("AssessmentRoundsPerStim", "Assessment Rounds Per Stim", initialValue: 16, minValue: 1, maxValue: 100)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Practice Errors For Remedial", initialValue: 1, minValue: 0, maxValue: 50)]
    [DoubleFieldDisplay("ResponseTime", "Response Time", initialValue: 15.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("StimDisplayTime", "Stim Display Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("FeedbackTime", "Feedback Time", initialValue: 1.5, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("ITITime", "ITI Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("CueTime", "Cue Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    [BoolDisplay("UsingJitter", "Using Jitter", initialValue: true)]
    [DoubleFieldDisplay("JitterAmount", "Jitter Amount", initialValue: 0.4, minValue: 0)]
    [DoubleFieldDisplay("StimSize", "Stim Size", initialValue: 1.0, minValue: 0)]
    [DoubleFieldDisplay("StimSeparation", "Stim Separation", initialValue: 0.17, minValue: 0)]
    [DoubleFieldDisplay("PanelScale", "Panel Scale", initialValue: 1.0, minValue: 0)]
    public class EFMatFlankerTaskStageInfo : GeneralBatteryStageInfo
    {
        // Starts at Full rather than None. The stored value is the enum's int from whichever of
        // the four pairs is picked.
        [DisplayInputField("TaskOnlyType")]
        public EFMatCongruencyTaskConfig.TaskOnlyType TaskOnlyType { get; set; }
        // Stored as the enum value, while the dropdown shows Shapes under the label Arrows.
        [DisplayInputField("StimType")]
        public EFMatCongruencyDatasetItem.StimType StimType { get; set; }

        // EnableNewTutorial is the only flag here that starts false; tutorial, practice and
        // remedial start true.
        [DisplayInputField("EnableNewTutorial")]
        public bool EnableNewTutorial { get; set; }
        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }

        // Both round counts have a minimum of 1, so the editor does not accept zero practice or
        // zero assessment rounds. Practice goes up to 50; assessment goes up to 100 and starts at
        // 16.
        [DisplayInputField("PracticeRoundsPerStim")]
        public int PracticeRoundsPerStim { get; set; }
        [DisplayInputField("AssessmentRoundsPerStim")]
        public int AssessmentRoundsPerStim { get; set; }
        // Range 0 to 50, starting at 1. This is the only practice-related count here that accepts
        // 0.
        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }

        // Seconds, with a lower bound of 0 and no upper bound. The response window starts at 15.0,
        // while the stimulus display starts at 0.5.
        [DisplayInputField("ResponseTime")]
        public double ResponseTime { get; set; }
        [DisplayInputField("StimDisplayTime")]
        public double StimDisplayTime { get; set; }
        [DisplayInputField("FeedbackTime")]
        public double FeedbackTime { get; set; }
        [DisplayInputField("ITITime")]
        public double ITITime { get; set; }
        // Cue duration in seconds, starting at 0.5, the same start as the stimulus display and the
        // inter-trial interval.
        [DisplayInputField("CueTime")]
        public double CueTime { get; set; }

        // UsingJitter starts true and switches jitter on. JitterAmount starts at 0.4 and, unlike
        // the times above, its attribute gives no unit designation.
        [DisplayInputField("UsingJitter")]
        public bool UsingJitter { get; set; }
        [DisplayInputField("JitterAmount")]
        public double JitterAmount { get; set; }
        // Layout values with no unit: size and panel scale start at 1.0 and separation at 0.17.
        // Each has a lower bound of 0 only.
        [DisplayInputField("StimSize")]
        public double StimSize { get; set; }
        [DisplayInputField("StimSeparation")]
        public double StimSeparation { get; set; }
        [DisplayInputField("PanelScale")]
        public double PanelScale { get; set; }

        /// <summary>
        /// The assessment's trial order; the first listed generator when the battery names none.
        /// </summary>
        [AppendSelection(
            typeof(EFMatFlankerStandardSequenceGenerator),
            typeof(EFMatFlankerFixedTrialsGenerator),
            typeof(EFMatFlankerCustomTrialGenerator),
            typeof(EFMatFlankerCongruentIncongruentGenerator)
        )]
        public ISequenceGeneratorAlgorithm Algorithm { get; set; }

        // Fixed text, equal to the PropertyChoiceTitle name and the StageLabel start value, so it
        // is unaffected by label edits.
        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Flanker Task";
            }
        }

        // DisplayText and DisplayName both return the inherited StageLabel.
        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// Only the full run and the three single-phase runs the flanker tasks build can be picked.
        /// </summary>
        public static List<ValueNamePair> GetTaskOnlyType()
        {
            // Builds a new list on each call with Full, Practice, PracticeAndRemedial and
            // Assessment, so None and any other member are left out of the dropdown. The shown
            // names are written here rather than taken from ToString, which is why
            // PracticeAndRemedial appears as Practice and Remedial.
            return new List<ValueNamePair>() {
                    new ValueNamePair((int)EFMatCongruencyTaskConfig.TaskOnlyType.Full, "Full"),
                    new ValueNamePair((int)EFMatCongruencyTaskConfig.TaskOnlyType.Practice, "Practice"),
                    new ValueNamePair((int)EFMatCongruencyTaskConfig.TaskOnlyType.PracticeAndRemedial, "Practice and Remedial"),
                    new ValueNamePair((int)EFMatCongruencyTaskConfig.TaskOnlyType.Assessment, "Assessment"),
                };
        }

        /// <summary>
        /// The two stimulus sets the flanker builders have item configurators for.
        /// </summary>
        public static List<ValueNamePair> GetStimType()
        {
            // Two entries. Shapes is shown as Arrows, while the rule switch stage shows the same
            // enum value as Shapes.
            return new List<ValueNamePair>() {
                    new ValueNamePair((int)EFMatCongruencyDatasetItem.StimType.Shapes, "Arrows"),
                    new ValueNamePair((int)EFMatCongruencyDatasetItem.StimType.CatsAndDogs, "Cats and Dogs"),
                };
        }
    }
}
