/*
 * Describes the editable settings of one CoreNBack task stage. Class-level display attributes give
 * each property its label, input widget and default value. Each property carries a matching
 * DisplayInputField, DisplayInputFieldKey or OutputField attribute that ties it back to that entry
 * through the same nameof string. Three static methods supply the option lists for the enum
 * dropdowns, and the dropdown attributes find them by method name. Besides plain values, the stage
 * holds pluggable objects for difficulty change properties, the adaptive difficulty algorithm and
 * session timing, each picked from the types listed in its AppendSelection attribute.
 */
using RALNOFEN.Parameters;
using RALNOFEN.SequenceType;
using Algorithm.AdaptiveDifficultyAlgorithm;
using System;
using System.Collections.Generic;
using CoreNBack;
using CoreSessionTimer;

namespace Stimuli
{
  /// <summary>
  /// This is the stageinfo for the CoreNBackTask
  /// Look to that class for proper documentation.
  /// </summary>
  [PropertyChoiceTitle("CoreNBack Task", nameof(CoreNBackTask))]
  [PropertyChoiceInfo("CoreNBack Task")]
  [StringFieldDisplay(nameof(StageLabel), "Stage Label", "CoreNBack Task")]
  [EnumDropdownDisplay(nameof(TaskOnlyType), "Task Only", (int)CoreNBackTaskConfig.TaskOnlyType.None, nameof(GetTaskType))]
  [EnumDropdownDisplay(nameof(SkinType), "Skin", (int)SkinType.Default, nameof(GetSkinType))]
  [BoolDisplay(nameof(TutorialMode), "Tutorial Mode (requires parallel tutorial task)", false)]
  [BoolDisplay(nameof(EnablePractice), "EnablePractice", true)]
  [BoolDisplay(nameof(EnableRemedial), "EnableRemedial", true)]
  [DoubleFieldDisplay(nameof(FeedbackTime), "Feedback Time", 1.0, unit: "s")]
  [BoolDisplay(nameof(ShowAssessmentFeedback), "Show Standard Feedback", false)]
  [BoolDisplay(nameof(ShowFeedbackSquare), "Show Feedback Square", true)]
  [DoubleFieldDisplay(nameof(StimSizeScale), "Stim Size Scale")]
  [BoolDisplay(nameof(DisableBackgroundImage), "Disable Background Image", false)]
  [EnumDropdownDisplay(nameof(StimType), "Stim Type", (int)CoreNBackDatasetItem.StimType.Animals, nameof(GetStimType))]
  [IntFieldDisplay(nameof(NumTrials), "Trials", 30)]
  [IntFieldDisplay(nameof(NumTargets), "Targets", 9)]
  [IntFieldDisplay(nameof(NumLures), "Lures", 12)]
  [IntFieldDisplay(nameof(NumItemsInStimSet), "Number of items in stim set", 6)]
  [DoubleFieldDisplay(nameof(ResponseTimeoutTime), "Time to Respond", 2.5, unit: "s")]
  [DoubleFieldDisplay(nameof(FeedbackLingerDuration), "Feedback Linger Duration", 0.3, unit: "s")]
  [DoubleFieldDisplay(nameof(ITIAfterFeedback), "Time After Feedback Before Next Trial", 0.2, unit: "s")]
  [StringFieldDisplay(nameof(StimulsSetKey), "StimulusSet Key")]
  [StringFieldDisplay(nameof(FixedPracticeTrials), "Fixed Practice Trials")]
  [StringFieldDisplay(nameof(FixedRemedialTrials), "Fixed Remedial Trials")]
  [StringFieldDisplay(nameof(FixedTutorialTrials), "Fixed Tutorial Trials")]
  [BoolDisplay(nameof(EnableAudio), "Enable Audio", false)]
  [IntFieldDisplay(nameof(StartingDifficulty), "Starting Difficulty")]
  [StringFieldDisplay(nameof(CurrentDifficultyOut), "Current Difficulty Out")]
  [StringFieldDisplay(nameof(HighestDifficultyOut), "Highest Difficulty Out")]
  [StringFieldDisplay(nameof(ErrorCountOut), "Error Count Out")]
  [BoolDisplay(nameof(SaveAlgorithmState), "Save Algorithm State", false)]
  [StringFieldDisplay(nameof(AlgorithmStateKey), "Saved Algorithm State Key")]
  [BoolDisplay(nameof(ResetAlgorithmState), "Reset Previously Saved Algorithm State", false)]
  [BoolDisplay(nameof(ShowSessionDebug), "Debug: Show Session Time", false)]
  public class CoreNBackTaskStageInfo : GeneralBatteryStageInfo {
    // The type caption is a fixed literal, while DisplayText and DisplayName both return
    // StageLabel, so editing the stage label changes both of those but never the caption.
    public override string DisplayStageTypeText { get { return "CoreNBack Task"; } }
    public override string DisplayText { get { return StageLabel; } }

    public override string DisplayName { get { return StageLabel; } }
	
    // NBackDifficultyChangeProperties is the only type listed, so this selection has exactly one
    // choice. Any other implementation of the interface appears only once it is added to this
    // attribute.
    [AppendSelection(typeof(NBackDifficultyChangeProperties))]
    public INBackDifficultyChangeProperties DifficultyChangeProperties { get; set; }

    [DisplayInputField(nameof(TaskOnlyType))]
    public CoreNBackTaskConfig.TaskOnlyType TaskOnlyType { get; set; }

    [DisplayInputField(nameof(SkinType))]
    public SkinType SkinType { get; set; }

    [DisplayInputField(nameof(TutorialMode))]
    public bool TutorialMode { get; set; }

    [DisplayInputField(nameof(EnablePractice))]
    public bool EnablePractice { get; set; }

    [DisplayInputField(nameof(EnableRemedial))]
    public bool EnableRemedial { get; set; }

    [DisplayInputField(nameof(FeedbackTime))]
    public double FeedbackTime { get; set; }

    [DisplayInputField(nameof(ShowAssessmentFeedback))]
    public bool ShowAssessmentFeedback { get; set; }

    [DisplayInputField(nameof(ShowFeedbackSquare))]
    public bool ShowFeedbackSquare { get; set; }

    // Unlike most neighbouring fields, the class attribute for StimSizeScale passes no default
    // value.
    [DisplayInputField(nameof(StimSizeScale))]
    public double StimSizeScale { get; set; }

    [DisplayInputField(nameof(DisableBackgroundImage))]
    public bool DisableBackgroundImage { get; set; }

    [DisplayInputField(nameof(StimType))]
    public CoreNBackDatasetItem.StimType StimType { get; set; }

    // Each count in this group is paired with a Key string property by passing the same nameof to
    // DisplayInputFieldKey, so a rename must keep both attributes pointing at one name. The class
    // defaults are 30 trials, 9 targets and 12 lures.
    [DisplayInputField(nameof(NumTrials))]
    public int NumTrials { get; set; }
    [DisplayInputFieldKey(nameof(NumTrials))]
    public string NumTrialsKey { get; set; }

    [DisplayInputField(nameof(NumTargets))]
    public int NumTargets { get; set; }
    [DisplayInputFieldKey(nameof(NumTargets))]
    public string NumTargetsKey { get; set; }

    [DisplayInputField(nameof(NumLures))]
    public int NumLures { get; set; }
    [DisplayInputFieldKey(nameof(NumLures))]
    public string NumLuresKey { get; set; }

    // The class attribute sets the default stim set size to 6 items.
    [DisplayInputField(nameof(NumItemsInStimSet))]
    public int NumItemsInStimSet{ get; set; }

    // The "s" unit in the display attributes is only a label; the value is stored as a plain
    // double. Defaults are 2.5 for the response window, 0.3 for feedback linger and 0.2 for the
    // gap after feedback.
    [DisplayInputField(nameof(ResponseTimeoutTime))]
    public double ResponseTimeoutTime { get; set; }

    [DisplayInputField(nameof(FeedbackLingerDuration))]
    public double FeedbackLingerDuration { get; set; }

    [DisplayInputField(nameof(ITIAfterFeedback))]
    public double ITIAfterFeedback { get; set; }

    // The property name is spelled StimulsSetKey, while its displayed label reads "StimulusSet
    // Key"; code that binds by name must use the property spelling.
    [DisplayInputField(nameof(StimulsSetKey))]
    public string StimulsSetKey { get; set; }

    // The class attributes give the fixed practice, remedial and tutorial trial strings no default
    // value.
    [DisplayInputField(nameof(FixedPracticeTrials))]
    public string FixedPracticeTrials { get; set; }

    [DisplayInputField(nameof(FixedRemedialTrials))]
    public string FixedRemedialTrials { get; set; }

    [DisplayInputField(nameof(FixedTutorialTrials))]
    public string FixedTutorialTrials { get; set; }

    [DisplayInputField(nameof(EnableAudio))]
    public bool EnableAudio { get; set; }

    // StartingDifficulty has no default in its class attribute, and like the trial counts it has a
    // paired key property.
    [DisplayInputField(nameof(StartingDifficulty))]
    public int StartingDifficulty { get; set; }
    [DisplayInputFieldKey(nameof(StartingDifficulty))]
    public string StartingDifficultyKey { get; set; }

    // The three results use OutputField and DisplayOutputFieldKey rather than the input
    // attributes, marking them as values the stage reports. Each has its own key string.
    [OutputField(nameof(CurrentDifficultyOut))]
    public int CurrentDifficultyOut { get; set; }
    [DisplayOutputFieldKey(nameof(CurrentDifficultyOut))]
    public string CurrentDifficultyOutKey { get; set; }

    [OutputField(nameof(HighestDifficultyOut))]
    public int HighestDifficultyOut { get; set; }
    [DisplayOutputFieldKey(nameof(HighestDifficultyOut))]
    public string HighestDifficultyOutKey { get; set; }

    [OutputField(nameof(ErrorCountOut))]
    public int ErrorCountOut { get; set; }
    [DisplayOutputFieldKey(nameof(ErrorCountOut))]
    public string ErrorCountOutKey { get; set; }

    // Five algorithm types are offered here, all named for CoreNBack, which is a different set
    // from the CoreSpan stage's choices.
    [AppendSelection(typeof(CoreNBackStandardProgressionMaxErrorsAlgorithm),
                             typeof(CoreNBackSimpleStaircaseAlgorithm),
                             typeof(CoreNBackOnlineWeightedAlgorithm),
                             typeof(CoreNBackRecencyWeightedAlgorithm),
                             typeof(CoreNBackFixedAlgorithm))]
    public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

    // Saving and resetting algorithm state are separate booleans that both default to false.
    // AlgorithmStateKey holds the name under which the state is kept.
    [DisplayInputField(nameof(SaveAlgorithmState))]
    public bool SaveAlgorithmState { get; set; }

    [DisplayInputField(nameof(AlgorithmStateKey))]
    public string AlgorithmStateKey { get; set; }

    [DisplayInputField(nameof(ResetAlgorithmState))]
    public bool ResetAlgorithmState { get; set; }

    // Two timer property types are offered. PropertyGroupTitleAttribute groups them under "Session
    // Timer Properties" with an empty second argument.
    [AppendSelection(typeof(NullSessionTimedTaskProperties),typeof(GeneralSessionTimedTaskProperties))]
    [PropertyGroupTitleAttribute("Session Timer Properties","")]
    public CoreSessionTimer.ISessionTimedTaskProperties SessionTimedTaskProperties { get; set; }

    [DisplayInputField(nameof(ShowSessionDebug))]
    public bool ShowSessionDebug { get; set; }

    // Each entry's value is the enum cast to int, the same form as the None default passed to the
    // TaskOnlyType dropdown attribute, so the default matches one of these four entries.
    public static List<ValueNamePair> GetTaskType() {
      return new List<ValueNamePair>
      {
        new ValueNamePair((int)CoreNBackTaskConfig.TaskOnlyType.None, "None"),
        new ValueNamePair((int)CoreNBackTaskConfig.TaskOnlyType.Practice, "Practice"),
        new ValueNamePair((int)CoreNBackTaskConfig.TaskOnlyType.PracticeAndRemedial, "Practice and Remedial"),
        new ValueNamePair((int)CoreNBackTaskConfig.TaskOnlyType.Assessment, "Assessment")
      };
    }

    // Four stimulus categories are listed; Animals is the dropdown's default. The trailing comma
    // after the last entry is legal in a C# collection initializer.
    public static List<ValueNamePair> GetStimType() {
      return new List<ValueNamePair> {
        new ValueNamePair((int)CoreNBackDatasetItem.StimType.Animals, "Animals"),
        new ValueNamePair((int)CoreNBackDatasetItem.StimType.Veggies, "Veggies"),
        new ValueNamePair((int)CoreNBackDatasetItem.StimType.Vehicles, "Vehicles"),
        new ValueNamePair((int)CoreNBackDatasetItem.StimType.Circles, "Circles"),
      };
    }

    // CoreSpanTaskStageInfo builds an identical three-entry list, so a new SkinType value must be
    // added in both places to show in both dropdowns.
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
