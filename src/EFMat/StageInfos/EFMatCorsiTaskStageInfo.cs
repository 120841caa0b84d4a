using System.Collections.Generic;
using Algorithm.AdaptiveDifficultyAlgorithm;
using EFMatCorsi;
using RALNOFEN.Parameters;
using RALNOFEN.SequenceType;

namespace Stimuli
{
    /// <summary>
    /// Settings of the EFMat Corsi stage (blocks light one after another; tap them back in the
    /// same order), which EFMatCorsiTaskModePanel copies into the task's config. With distractors
    /// on (the complex Corsi), a left/right distractor trial follows each lit block. Practice and
    /// remedial show their fixed sequences (comma-separated block digits, e.g. "02, 314"); the
    /// assessment shows the custom sequences, or else NumTrials sequences drawn with the span
    /// lengths of SpanLengths. Durations are in seconds.
    /// </summary>
    [PropertyChoiceTitle("EFMat Corsi Task", "EFMatCorsiTask")]
    [PropertyChoiceInfo("The EFMat Corsi Task")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "EFMat Corsi Task")]
    [EnumDropdownDisplay("TaskOnlyType", "Task Only Type", EFMatCorsiTaskConfig.TaskOnlyType.None, "GetTaskOnlyType")]
    [BoolDisplay("EnableTutorial", "Enable Tutorial", initialValue: true)]
    [BoolDisplay("EnablePractice", "Enable Practice", initialValue: true)]
    [BoolDisplay("EnableRemedial", "Enable Remedial", initialValue: true)]
    [BoolDisplay("EnableDistractors", "Enable Distractors", initialValue: true)]
    [BoolDisplay("CanSelectDuplicate", "Can Select Duplicate", initialValue: false)]
    [BoolDisplay("UsingDragMode", "Drag Distractor Answers", initialValue: false)]
    [BoolDisplay("ShowComplexPercentage", "Show Distractor Accuracy", initialValue: true)]
    [IntFieldDisplay("PracticeErrorsForRemedial", "Practice Errors For Remedial", initialValue: 1, minValue: 0, maxValue: 50)]
    [StringFieldDisplay("FixedPracticeTrials", "Practice Sequences", initialValue: "02, 314")]
    [StringFieldDisplay("FixedRemedialTrials", "Remedial Sequences", initialValue: "13, 205")]
    [IntFieldDisplay("NumTrials", "Assessment Trials", initialValue: 5, minValue: 1, maxValue: 50)]
    [DoubleFieldDisplay("StimDisplayTime", "Block Lit Time", initialValue: 1.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("BetweenCueDelay", "Between Blocks Time", initialValue: 0.5, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("ITIDelay", "ITI Time", initialValue: 1.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("SelectionTime", "Selection Time", initialValue: 10.0, minValue: 0, valueDesignation: "s")]
    [DoubleFieldDisplay("DistractorTimeLimit", "Distractor Time Limit", initialValue: 5.0, minValue: 0, valueDesignation: "s")]
    public class EFMatCorsiTaskStageInfo : GeneralBatteryStageInfo
    {
        [DisplayInputField("TaskOnlyType")]
        public EFMatCorsiTaskConfig.TaskOnlyType TaskOnlyType { get; set; }

        [DisplayInputField("EnableTutorial")]
        public bool EnableTutorial { get; set; }
        [DisplayInputField("EnablePractice")]
        public bool EnablePractice { get; set; }
        [DisplayInputField("EnableRemedial")]
        public bool EnableRemedial { get; set; }
        [DisplayInputField("EnableDistractors")]
        public bool EnableDistractors { get; set; }
        [DisplayInputField("CanSelectDuplicate")]
        public bool CanSelectDuplicate { get; set; }
        [DisplayInputField("UsingDragMode")]
        public bool UsingDragMode { get; set; }
        [DisplayInputField("ShowComplexPercentage")]
        public bool ShowComplexPercentage { get; set; }

        [DisplayInputField("PracticeErrorsForRemedial")]
        public int PracticeErrorsForRemedial { get; set; }
        [DisplayInputField("FixedPracticeTrials")]
        public string FixedPracticeTrials { get; set; }
        [DisplayInputField("FixedRemedialTrials")]
        public string FixedRemedialTrials { get; set; }
        [DisplayInputField("NumTrials")]
        public int NumTrials { get; set; }

        [DisplayInputField("StimDisplayTime")]
        public double StimDisplayTime { get; set; }
        [DisplayInputField("BetweenCueDelay")]
        public double BetweenCueDelay { get; set; }
        [DisplayInputField("ITIDelay")]
        public double ITIDelay { get; set; }
        [DisplayInputField("SelectionTime")]
        public double SelectionTime { get; set; }
        [DisplayInputField("DistractorTimeLimit")]
        public double DistractorTimeLimit { get; set; }

        /// <summary>
        /// The span of each drawn assessment sequence, in order.
        /// </summary>
        [PropertyGroupTitle("Span Lengths", "SpanLengths")]
        [AppendSelection(typeof(EFMatCorsiSpanLengths))]
        public IAdaptiveDifficultyAlgorithm SpanLengths { get; set; }

        [PropertyGroupTitle("Sequences", "Sequence")]
        [AppendSelection(typeof(NoPredeterminedSequences),
                         typeof(CustomCoreSpanSequences))]
        public ISequencesType Sequence { get; set; }

        public override string DisplayStageTypeText
        {
            get
            {
                return "EFMat Corsi Task";
            }
        }

        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// The full run and the three single-block runs the Corsi tasks build.
        /// </summary>
        public static List<ValueNamePair> GetTaskOnlyType()
        {
            var pairs = new List<ValueNamePair>();
            for (var type = EFMatCorsiTaskConfig.TaskOnlyType.None; type < EFMatCorsiTaskConfig.TaskOnlyType.MAX; type++)
            {
                pairs.Add(new ValueNamePair((int)type, type.ToString()));
            }
            return pairs;
        }
    }

    /// <summary>
    /// The span lengths of the drawn Corsi sequences, one a trial.
    /// </summary>
    [StringFieldDisplay(nameof(Trials), "Trials", "2, 3, 3, 4, 4")]
    public class EFMatCorsiSpanLengths : FixedTrialsDifficultyAlgorithm
    {
    }
}
