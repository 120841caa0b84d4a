/*
 * Describes the editable settings of one CoreSpan task stage, following the same pattern as the
 * CoreNBack stage. Class-level display attributes set each property's label, widget and default,
 * and per-property DisplayInputField attributes tie properties to those entries through nameof.
 * Timing fields cover encoding, the gap between stimuli, the response window and feedback. String
 * fields hold custom trial sequences for the practice, remedial and tutorial phases. The
 * difficulty algorithm and the sequence source are pluggable objects chosen from AppendSelection
 * type lists, and two static methods feed the enum dropdowns.
 */
using RALNOFEN.Parameters;
using RALNOFEN.SequenceType;
using CoreSpan;
using Algorithm.AdaptiveDifficultyAlgorithm;
using System.Collections.Generic;

namespace Stimuli {
  /// <summary>
  /// This is the stageinfo for the CoreSpanTask
  /// Look to that class for proper documentation.
  /// </summary>
  [RALNOFEN.Parameters.PropertyChoiceTitle("CoreSpan Task", nameof(CoreSpanTask))]
  [RALNOFEN.Parameters.PropertyChoiceInfo("CoreSpan Task")]
  [StringFieldDisplay(nameof(StageLabel), "Stage Label", "CoreSpan Task")]
  [EnumDropdownDisplay(nameof(TaskOnlyType), "Task Only", (int)CoreSpanTaskConfig.TaskOnlyType.None, nameof(GetTaskType))]
  [EnumDropdownDisplay(nameof(SkinType), "Skin", (int)SkinType.Default, nameof(GetSkinType))]
  [BoolDisplay(nameof(TutorialMode), "Tutorial Mode (requires parallel tutorial task)", false)]
  [BoolDisplay(nameof(EnablePractice), "EnablePractice", true)]
  [BoolDisplay(nameof(EnableRemedial), "EnableRemedial", true)]
  [BoolDisplay(nameof(UsingRemedial), "Using Remedial", true)]
  [IntFieldDisplay(nameof(PracticeErrorsForRemedial), "Num Practice Errors For Remedial", 1)]
  [BoolDisplay("RefreshResponseTimeOnInput", "Refresh Response Time On Input", true)]
  [StringFieldDisplay(nameof(StimulsSetKey), "StimulusSet Key", "example")]
  // Backspace functions
  [IntFieldDisplay(nameof(BackSpaceLimit), "Amount of Backspaces Allowed", min: 0)]
  [DoubleFieldDisplay(nameof(FeedbackTime), "Feedback Time", 2.0, unit: "s")]
  [DoubleFieldDisplay(nameof(FeedbackLingerDuration), "Feedback Image Linger Duration", 1.0, unit: "s")]
  [DoubleFieldDisplay(nameof(ResponseTimeoutTime), "Time to Respond", 600.0, unit: "s")]
  [DoubleFieldDisplay(nameof(EncodeTime), "Time to Encode Each Stim", 2.0, unit: "s")]
  [DoubleFieldDisplay(nameof(ISITime), "Time Between Stimuli", 1.0, unit: "s")]
  [StringFieldDisplay(nameof(CustomPracticeTrials), "Custom Practice Trial Sequence", "7F3, G5D2, R9M4")]
  [StringFieldDisplay(nameof(CustomRemedialTrials), "Custom Remedial Trial Sequence", "P1C, T4B2, S7N2")]
  [StringFieldDisplay(nameof(CustomTutorialTrials), "Custom Tutorial Trial Sequence", "")]
  public class CoreSpanTaskStageInfo : GeneralBatteryStageInfo {
    // As in the CoreNBack stage, the caption is fixed while DisplayText and DisplayName both
    // return StageLabel.
    public override string DisplayStageTypeText { get { return "CoreSpan Task"; } }
    public override string DisplayText { get { return StageLabel; } }

    public override string DisplayName { get { return StageLabel; } }

    [DisplayInputField(nameof(TaskOnlyType))]
    public CoreSpanTaskConfig.TaskOnlyType TaskOnlyType { get; set; }
    [DisplayInputField(nameof(SkinType))]
    public SkinType SkinType { get; set; }
    [DisplayInputField(nameof(TutorialMode))]
    public bool TutorialMode { get; set; }
    [DisplayInputField(nameof(EnablePractice))]
    public bool EnablePractice { get; set; }
    [DisplayInputField(nameof(EnableRemedial))]
    public bool EnableRemedial { get; set; }

    // UsingRemedial is a separate property from EnableRemedial, and both default to true.
    // PracticeErrorsForRemedial defaults to 1.
    [DisplayInputField(nameof(UsingRemedial))]
    public bool UsingRemedial { get; set; }
    [DisplayInputField(nameof(PracticeErrorsForRemedial))]
    public int PracticeErrorsForRemedial { get; set; }

    // BackSpaceLimit has a lower limit of 0 and no default value in its class attribute.
    [DisplayInputField(nameof(BackSpaceLimit))]
    public int BackSpaceLimit { get; set; }

    [DisplayInputField(nameof(FeedbackTime))]
    public double FeedbackTime { get; set; }

    [DisplayInputField(nameof(FeedbackLingerDuration))]
    public double FeedbackLingerDuration { get; set; }

    // The response window defaults to 600 seconds, far longer than the 2-second encode time and
    // 1-second gap between stimuli.
    [DisplayInputField(nameof(ResponseTimeoutTime))]
    public double ResponseTimeoutTime { get; set; }

    [DisplayInputField(nameof(EncodeTime))]
    public double EncodeTime { get; set; }

    [DisplayInputField(nameof(ISITime))]
    public double ISITime { get; set; }

    // The property keeps the StimulsSetKey spelling, and its class attribute sets its default to
    // "example".
    [DisplayInputField(nameof(StimulsSetKey))]
    public string StimulsSetKey { get; set; }

    // The practice and remedial defaults each hold three comma-separated entries, and the tutorial
    // default is set separately.
    [DisplayInputField(nameof(CustomPracticeTrials))]
    public string CustomPracticeTrials { get; set; }

    [DisplayInputField(nameof(CustomRemedialTrials))]
    public string CustomRemedialTrials { get; set; }

    [DisplayInputField(nameof(CustomTutorialTrials))]
    public string CustomTutorialTrials { get; set; }


    // All seven CoreSpan algorithm classes are offered here. The two staircase entries differ only
    // in their MaximumDifficulty default and cap, 15 versus 10.
    [AppendSelection(typeof(CoreSpanStandardAlgorithm),
                     typeof(CoreSpanLivesDifficultyAlgorithm),
                     typeof(CoreSpanSimpleStaircaseAlgorithmClass),
                     typeof(CoreSpanFixedAlgorithm),
                     typeof(CoreSpanSimpleStaircaseAlgorithm),
                     typeof(CoreSpanOnlineWeightedAlgorithm),
                     typeof(CoreSpanRecencyWeightedAlgorithm))]
    public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

    // The two sequence sources are the empty subclasses declared in CoreSpanTrialTypeConfig.
    [AppendSelection(typeof(NoPredeterminedSequences),
                      typeof(CustomCoreSpanSequences))]
    public ISequencesType Sequence { get; set; }

    // The labels match the CoreNBack list, but the values are cast from
    // CoreSpanTaskConfig.TaskOnlyType, so the two lists stay correct only while each enum keeps
    // these members.
    public static List<ValueNamePair> GetTaskType() {
      return new List<ValueNamePair>
      {
        new ValueNamePair((int)CoreSpanTaskConfig.TaskOnlyType.None, "None"),
        new ValueNamePair((int)CoreSpanTaskConfig.TaskOnlyType.Practice, "Practice"),
        new ValueNamePair((int)CoreSpanTaskConfig.TaskOnlyType.PracticeAndRemedial, "Practice and Remedial"),
        new ValueNamePair((int)CoreSpanTaskConfig.TaskOnlyType.Assessment, "Assessment")
      };
    }

    // This list is identical to CoreNBackTaskStageInfo.GetSkinType and must be changed along with
    // it.
    public static List<ValueNamePair> GetSkinType() {
      return new List<ValueNamePair>
      {
        new ValueNamePair((int)SkinType.Default, "Default"),
        new ValueNamePair((int)SkinType.WIRCS, "WIRCS"),
        new ValueNamePair((int)SkinType.ADHD, "ADHD"),
      };
    }

  }
}
