/*
 * Defines the editable settings of a UFOV task stage in the same way as the MOT stage. Class-level
 * display attributes are keyed by name, properties bind to them through matching DisplayInputField
 * strings, and two static methods feed the dropdowns. Three durations are chosen as value sources
 * rather than fixed numbers. Difficulty is picked from a list of algorithm subclasses; the
 * block-accuracy one is defined here with its defaults.
 */
using Algorithm;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ValueSource;
using Algorithm.RandomDeviationAlgorithm;
using AWAL;
using RALNOFEN.Parameters;
using RALNOFEN.Stages;
using Ufov;
using System.Collections.Generic;
using System;
using TaskCore;

using static Ufov.UfovTaskConfig;

namespace Stimuli
{
// The three practice switches are separate booleans. The eccentricity defaults rise 3, 5, 7
// degrees, but each attribute accepts any double, so nothing here keeps them in order.
[PropertyChoiceTitle("UFOV Task", "UfovTask")]
[PropertyChoiceInfo("UFOV Task")]
[StringFieldDisplay("StageLabel", "Stage Label", "UFOV Task", true, true)]
[EnumDropdownDisplay("TaskOnlyType", "Task Only", TaskOnlyType.None, "GetTaskType", true)]
[EnumDropdownDisplay("SkinType", "Skin", Stimuli.SkinType.Default, "GetSkinType", true)]
[BoolDisplay("EnablePractice", "EnablePractice", true, true)]
[BoolDisplay("EnableStarPractice", "Enable Star Practice", true, true)]
[BoolDisplay("EnableFacePractice", "Enable Face Practice", true, true)]
[BoolDisplay("EnableRemedial", "EnableRemedial", true, true)]
[DoubleFieldDisplay("FeedbackTime", "Feedback Time", 1f, double.MinValue, double.MaxValue, "s", false)]
[DoubleFieldDisplay("TimedOutFeedbackTime", "Timed Out Feedback Time", 1f, double.MinValue, double.MaxValue, "s", false)]
[DoubleFieldDisplay("ResponseTimeoutTime", "Time to Respond", 15f, double.MinValue, double.MaxValue, "s", false)]
[DoubleFieldDisplay("CircularFieldRadius", "Circular Field Radius", 10f, double.MinValue, double.MaxValue, "deg", false)]
[BoolDisplay("CircleFitsScreenSize", "Circle Fits Screen Size (Override)", false, true)]
[IntFieldDisplay("CircleResizePadding", "Height Padding (Override)", 100, 0, int.MaxValue, "", true)]
[DoubleFieldDisplay("TargetSize", "Target Size", 1f, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("DistractorSize", "Distractor Size", 1f, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("CentralStimulusSize", "Central Stimulus Size", 1f, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("Distractor1Eccentricity", "Distractor 1 Eccentricity", 3f, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("Distractor2Eccentricity", "Distractor 2 Eccentricity", 5f, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("Distractor3Eccentricity", "Distractor 3 Eccentricity", 7f, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("DeviceHeight", "Device Height", 5.6338028169, double.MinValue, double.MaxValue, "in", false)]
[DoubleFieldDisplay("DeviceWidth", "Device Width", 9.3896713615, double.MinValue, double.MaxValue, "in", false)]
[DoubleFieldDisplay("ViewingDistance", "Viewing Distance", 40.0, double.MinValue, double.MaxValue, "cm", false)]
[DoubleFieldDisplay("EnabledButtonOpacity", "Enabled Button Opacity", 1f, 0f, 1f, "", false)]
[DoubleFieldDisplay("DisabledButtonOpacity", "Disabled Button Opacity", .25f, 0f, 1f, "", false)]
[StringFieldDisplay("StimulsSetKey", "StimulusSet Key", "example", false, true)]
public class UfovTaskStageInfo : GeneralBatteryStageInfo
{
    public override string DisplayStageTypeText => "UFOV Task";

    // As with the MOT stage, the list text and the name both show the inherited StageLabel.
    public override string DisplayText => StageLabel;

    public override string DisplayName => StageLabel;


    [DisplayInputField("TaskOnlyType")]
    public TaskOnlyType TaskOnlyType { get; set; }

    [DisplayInputField("SkinType")]
    public SkinType SkinType { get; set; }

    [DisplayInputField("EnablePractice")]
    public bool EnablePractice { get; set; }

    [DisplayInputField("EnableStarPractice")]
    public bool EnableStarPractice { get; set; }

    [DisplayInputField("EnableFacePractice")]
    public bool EnableFacePractice { get; set; }

    [DisplayInputField("EnableRemedial")]
    public bool EnableRemedial { get; set; }

    [DisplayInputField("FeedbackTime")]
    public double FeedbackTime { get; set; }

    [DisplayInputField("TimedOutFeedbackTime")]
    public double TimedOutFeedbackTime { get; set; }

    [DisplayInputField("ResponseTimeoutTime")]
    public double ResponseTimeoutTime { get; set; }

    // These three durations have no class-level display attribute. ValueSourceSelection lets each
    // hold any IValueSource object instead of a fixed double, and each stays null until one is
    // set.
    [PropertyGroupTitle("Fixation Duration")]
    [ValueSourceSelection]
    public IValueSource FixationDuration { get; set; }

    [PropertyGroupTitle("Mask Duration")]
    [ValueSourceSelection]
    public IValueSource MaskDuration { get; set; }

    [PropertyGroupTitle("Presentation Duration")]
    [ValueSourceSelection]
    public IValueSource PresentationDuration { get; set; }

    [DisplayInputField("CircularFieldRadius")]
    public double CircularFieldRadius { get; set; }

    [DisplayInputField("CircleFitsScreenSize")]
    public bool CircleFitsScreenSize { get; set; }

    [DisplayInputField("CircleResizePadding")]
    public int CircleResizePadding { get; set; }

    [DisplayInputField("TargetSize")]
    public double TargetSize { get; set; }

    [DisplayInputField("DistractorSize")]
    public double DistractorSize { get; set; }

    [DisplayInputField("CentralStimulusSize")]
    public double CentralStimulusSize { get; set; }

    // The distractors sit on three fixed rings rather than a list, so a fourth ring would need a
    // new property and a class attribute with the same key.
    [DisplayInputField("Distractor1Eccentricity")]
    public double Distractor1Eccentricity { get; set; }

    [DisplayInputField("Distractor2Eccentricity")]
    public double Distractor2Eccentricity { get; set; }

    [DisplayInputField("Distractor3Eccentricity")]
    public double Distractor3Eccentricity { get; set; }

    [DisplayInputField("DeviceHeight")]
    public double DeviceHeight { get; set; }

    [DisplayInputField("DeviceWidth")]
    public double DeviceWidth { get; set; }

    [DisplayInputField("ViewingDistance")]
    public double ViewingDistance { get; set; }

    // These opacities are the only fields in this class bounded 0 to 1. The disabled default is a
    // quarter of the enabled one.
    [DisplayInputField("EnabledButtonOpacity")]
    public double EnabledButtonOpacity { get; set; }

    [DisplayInputField("DisabledButtonOpacity")]
    public double DisabledButtonOpacity { get; set; }

    // The attribute key and the property are both spelled StimulsSetKey and must match exactly.
    [DisplayInputField("StimulsSetKey")]
    public string StimulsSetKey { get; set; }

    // Offers seven algorithm choices like the MOT stage, each a UFOV subclass. This stage has no
    // random deviation choice.
    [PropertyGroupTitle("Adaptive Difficulty Algorithm")]
    [AppendSelection(typeof(UfovBlockAccuracyAlgorithm), typeof(UfovStandardAlgorithm),
        typeof(UfovLivesDifficultyAlgorithm), typeof(UfovSimpleStaircaseAlgorithmClass),
        typeof(UfovFixedAlgorithm), typeof(UfovOnlineWeightedAlgorithm),
        typeof(UfovRecencyWeightedAlgorithm))]
    public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

    [AppendSelection(typeof(DifficultyAlgorithmNoAdditionalTermination),
    typeof(DifficultyAlgorithmTerminateAfterXErrors),
    typeof(DifficultyAlgorithmTerminateAfterXErrorsWithMinTrials))]
    public TaskCore.IDifficultyAlgorithmAdditionalTermination AdditionalTermination { get; set; }

    // Builds a new list on each call from TaskOnlyType values cast to int. The class attribute
    // looks this method up through the string GetTaskType, so both must be renamed together.
    public static List<ValueNamePair> GetTaskType()
    {
        return new List<ValueNamePair>
        {
            new ValueNamePair( (int)TaskOnlyType.None, "None" ),
            new ValueNamePair( (int)TaskOnlyType.Practice, "Practice"),
            new ValueNamePair( (int)TaskOnlyType.Remedial, "Practice and Remedial"),
            new ValueNamePair( (int)TaskOnlyType.Assessment, "Assessment")
        };
    }

    // Supplies the three skin entries for the dropdown, and the class attribute refers to it by
    // the string GetSkinType in the same way.
    public static List<ValueNamePair> GetSkinType()
    {
        return new List<ValueNamePair>
        {
            new ValueNamePair( (int)SkinType.Default, "Default" ),
            new ValueNamePair( (int)SkinType.Wircs, "WIRCS"),
            new ValueNamePair( (int)SkinType.Adhd, "ADHD")
        };
    }
}

/// <summary>
/// Uses the same defaults as the MOT block algorithm: levels 1 to 10, 5 trials per block, 3 correct
/// to advance and ShortCircuiting off. The subclass adds no members, only these attributes.
/// </summary>
[IntFieldDisplay("StartingDifficulty", "Starting Level", 1, 1, Int32.MaxValue, "", false)]
[IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 1, Int32.MaxValue, "", false)]
[IntFieldDisplay("TrialsPerBlock", "Trials Per Block", 5, 1, Int32.MaxValue, "", false)]
[IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", 3, 1, Int32.MaxValue, "", false)]
[BoolDisplay("ShortCircuiting", "Short Circuiting", false, false)]
public class UfovBlockAccuracyAlgorithm : BlockAccuracyAlgorithm { }
}
