/*
 * Defines the editable settings of a MOT task stage. Attributes on each class give every field a
 * name, a label, a default, bounds and a unit. A DisplayInputField on each property repeats the
 * same name string to tie the property to its attribute. Two static methods supply the dropdown
 * entries, and the EnumDropdownDisplay attributes refer to them by their method names as strings.
 * The small subclasses further down give shared deviation and difficulty algorithms MOT-specific
 * defaults, and the AppendSelection lists on the stage offer those subclasses as its choices.
 */
using Algorithm;
using Algorithm.AdaptiveDifficultyAlgorithm;
using Algorithm.ValueSource;
using Algorithm.RandomDeviationAlgorithm;
using AWAL;
using RALNOFEN.Parameters;
using RALNOFEN.Stages;
using Mot;
using System.Collections.Generic;
using System;
using TaskCore;

using static Mot.MotTaskConfig;

namespace Stimuli
{
[PropertyChoiceTitle("MOT Task", "MotTask")]
[PropertyChoiceInfo("MOT Task")]
[StringFieldDisplay("StageLabel", "Stage Label", "MOT Task", true, true)]
[EnumDropdownDisplay("TaskOnlyType", "Task Only", TaskOnlyType.None, "GetTaskType", true)]
[EnumDropdownDisplay("SkinType", "Skin", Stimuli.SkinType.Default, "GetSkinType", true)]
[BoolDisplay("EnablePractice", "EnablePractice", true, true)]
[BoolDisplay("EnableRemedial", "EnableRemedial", true, true)]
[DoubleFieldDisplay("FeedbackTime", "Feedback Time", 1f, double.MinValue, double.MaxValue, "s", false)]
[DoubleFieldDisplay("DotRadius", "Dot Radius", 0.4, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("CircularFieldRadius", "Circular Field Radius", 10f, double.MinValue, double.MaxValue, "deg", false)]
[BoolDisplay("CircleFitsScreenSize", "Circle Fits Screen Size (Override)", false, true)]
[IntFieldDisplay("CircleResizePadding", "Height Padding (Override)", 100, 0, int.MaxValue, "", true)]
[DoubleFieldDisplay("DotVelocity", "Dot Velocity", 5f, double.MinValue, double.MaxValue, "deg/sec", false)]
[IntFieldDisplay("NumberOfDots", "Number of Dots", 16, 1, Int32.MaxValue, "", false)]
[DoubleFieldDisplay("CueingTime", "Cueing Time", 2f, double.MinValue, double.MaxValue, "s", false)]
[DoubleFieldDisplay("TrackingTime", "Tracking Time", 2f, double.MinValue, double.MaxValue, "s", false)]
[DoubleFieldDisplay("DeviceHeight", "Device Height", 5.6338028169, double.MinValue, double.MaxValue, "in", false)]
[DoubleFieldDisplay("DeviceWidth", "Device Width", 9.3896713615, double.MinValue, double.MaxValue, "in", false)]
[DoubleFieldDisplay("ViewingDistance", "Viewing Distance", 40.0, double.MinValue, double.MaxValue, "cm", false)]
[DoubleFieldDisplay("FixationDistance", "Minimum Distance Away from Fixation", 2, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("DotsDistance", "Minimum Distance between Dots from Center", 1.5, double.MinValue, double.MaxValue, "deg", false)]
[DoubleFieldDisplay("ResponseTimeoutTime", "Time to Respond", 15f, double.MinValue, double.MaxValue, "s", false)] 
[StringFieldDisplay("StimulsSetKey", "StimulusSet Key", "example", false, true)]
[IntFieldDisplay("TargetsPerBlock", "Num of Targets Per Block", 5, 1, int.MaxValue, "", true)]
[IntFieldDisplay("NonTargetsPerBlock", "Num of Non-Targets Per Block", 5, 1, int.MaxValue, "", true)]
public class MotTaskStageInfo : GeneralBatteryStageInfo
{
    public override string DisplayStageTypeText => "MOT Task";

    // The list text and the name both show the user-chosen StageLabel, so two stages with the same
    // label look the same here; only DisplayStageTypeText is fixed.
    public override string DisplayText => StageLabel;

    public override string DisplayName => StageLabel;


    // The dropdown entries for this property come from GetTaskType, which the class-level
    // EnumDropdownDisplay names.
    [DisplayInputField("TaskOnlyType")]
    public TaskOnlyType TaskOnlyType { get; set; }

    [DisplayInputField("SkinType")]
    public SkinType SkinType { get; set; }

    [DisplayInputField("EnablePractice")]
    public bool EnablePractice { get; set; }

    [DisplayInputField("EnableRemedial")]
    public bool EnableRemedial { get; set; }

    [DisplayInputField("FeedbackTime")]
    public double FeedbackTime { get; set; }

    [DisplayInputField("DotRadius")]
    public double DotRadius { get; set; }

    [DisplayInputField("CircularFieldRadius")]
    public double CircularFieldRadius { get; set; }

    // The labels mark this flag and CircleResizePadding as overrides. The padding is an int
    // bounded from 0 with a default of 100, unlike the degree-based doubles around it.
    [DisplayInputField("CircleFitsScreenSize")]
    public bool CircleFitsScreenSize { get; set; }

    [DisplayInputField("CircleResizePadding")]
    public int CircleResizePadding { get; set; }

    [DisplayInputField("DotVelocity")]
    public double DotVelocity { get; set; }

    [DisplayInputField("ResponseTimeoutTime")]
    public double ResponseTimeoutTime { get; set; }

    [DisplayInputField("NumberOfDots")]
    public int NumberOfDots { get; set; }

    [DisplayInputField("CueingTime")]
    public double CueingTime { get; set; }

    [DisplayInputField("TrackingTime")]
    public double TrackingTime { get; set; }

    // By their unit strings, device size is in inches but ViewingDistance is in centimetres, so
    // any code that combines them into visual angles has to convert one of them.
    [DisplayInputField("DeviceHeight")]
    public double DeviceHeight { get; set; }

    [DisplayInputField("DeviceWidth")]
    public double DeviceWidth { get; set; }

    [DisplayInputField("ViewingDistance")]
    public double ViewingDistance { get; set; }

    [DisplayInputField("FixationDistance")]
    public double FixationDistance { get; set; } 

    [DisplayInputField("DotsDistance")]
    public double DotsDistance{ get; set; }

    // The attribute key and the property are both spelled StimulsSetKey, and the two must match
    // exactly.
    [DisplayInputField("StimulsSetKey")]
    public string StimulsSetKey { get; set; }

    // Only these four MOT subclasses are offered, and each takes its defaults from its own
    // attributes below. A new deviation type needs both its attributes and an entry in this list.
    [AppendSelection(typeof(MotLinearRandomDeviation), typeof(MotGaussianRandomDeviation),
    typeof(MotClampedGaussianRandomDeviation), typeof(MotSampledRandomDeviation))]
    public IRandomDeviationAlgorithm RandomDeviationAlgorithm { get; set; }

    // Each of the seven choices is a MOT subclass of a shared algorithm that adds MOT-specific
    // defaults and ranges. Only MotStandardAlgorithm adds a member, MinimumVolume.
    [PropertyGroupTitle("Adaptive Difficulty Algorithm")]
    [AppendSelection(typeof(MotBlockAccuracyAlgorithm), typeof(MotStandardAlgorithm), 
        typeof(MotLivesDifficultyAlgorithm), typeof(MotSimpleStaircaseAlgorithmClass),
        typeof(MotFixedAlgorithm), typeof(MotOnlineWeightedAlgorithm), 
        typeof(MotRecencyWeightedAlgorithm))]
    public IAdaptiveDifficultyAlgorithm Algorithm { get; set; }

    // The attribute bounds start both per-block counts at 1, and each defaults to 5.
    [DisplayInputField("TargetsPerBlock")]
    public int TargetsPerBlock { get; set; }

    [DisplayInputField("NonTargetsPerBlock")]
    public int NonTargetsPerBlock{ get; set; }

    [AppendSelection(typeof(DifficultyAlgorithmNoAdditionalTermination),
        typeof(DifficultyAlgorithmTerminateAfterXErrors),
        typeof(DifficultyAlgorithmTerminateAfterXErrorsWithMinTrials))]
    public TaskCore.IDifficultyAlgorithmAdditionalTermination AdditionalTermination { get; set; }

    // Builds a new list on every call, pairing each TaskOnlyType value cast to int with a label;
    // Remedial is shown as Practice and Remedial. This method's name must stay the same as the
    // string GetTaskType in the class attribute.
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

    // Works the same way for the three skins, and the class attribute refers to it by the string
    // GetSkinType.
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
/// Deviation Chance is bounded 0 to 1 with a default of 0.4 in all three types that have it.
/// MaxDeviation here has no bound.
/// </summary>
[DoubleFieldDisplay("DeviationChance", "Deviation Chance", .4, 0, 1, "", false)]
[DoubleFieldDisplay("MaxDeviation", "Max Deviation", .2, double.MinValue, double.MaxValue, "", false)]
public class MotLinearRandomDeviation : LinearRandomDeviation { }

[DoubleFieldDisplay("DeviationChance", "Deviation Chance", .4, 0, 1, "", false)]
[DoubleFieldDisplay("StandardDeviation", "Standard Deviation", .2, 0, double.MaxValue, "", false)]
public class MotGaussianRandomDeviation : GaussianRandomDeviation { }

/// <summary>
/// The clamped variant defaults MaxDeviation to 0.4, twice the 0.2 standard deviation, and both
/// have a lower bound of 0.
/// </summary>
[DoubleFieldDisplay("DeviationChance", "Deviation Chance", .4, 0, 1, "", false)]
[DoubleFieldDisplay("StandardDeviation", "Standard Deviation", .2, 0, double.MaxValue, "", false)]
[DoubleFieldDisplay("MaxDeviation", "Max Deviation", .4, 0, double.MaxValue, "", false)]
public class MotClampedGaussianRandomDeviation : ClampedGaussianRandomDeviation { }

/// <summary>
/// Samples defaults to a five-value comma-separated string. SampleCopies must be at least 1, and
/// Replacement defaults to true.
/// </summary>
[MultiLineStringFieldDisplay("Samples", "Samples List", "-0.2, -0.1, 0, 0.1, 0.2")]
[BoolDisplay("Replacement", "Replacement", true, false)]
[IntFieldDisplay("SampleCopies", "Sample Copies", 1, 1, int.MaxValue, "", false)]
public class MotSampledRandomDeviation : SampledRandomDeviation { }

/// <summary>
/// Defaults are levels 1 to 10, 5 trials per block and at least 3 correct to advance, with
/// ShortCircuiting off.
/// </summary>
[IntFieldDisplay("StartingDifficulty", "Starting Level", 1, 1, Int32.MaxValue, "", false)]
[IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 1, Int32.MaxValue, "", false)]
[IntFieldDisplay("TrialsPerBlock", "Trials Per Block", 5, 1, Int32.MaxValue, "", false)]
[IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", 3, 1, Int32.MaxValue, "", false)]
[BoolDisplay("ShortCircuiting", "Short Circuiting", false, false)]
public class MotBlockAccuracyAlgorithm : BlockAccuracyAlgorithm { }

/// <summary>
/// Unlike the block algorithm, the starting and maximum levels here are bounded 1 to 15, and the
/// maximum defaults to 15. AlwaysAdvancedToDifficulty must be at least 2 and defaults to 4.
/// </summary>
[IntFieldDisplay("StartingDifficulty", "Starting Level", 1, 1, 15, "", false)]
[IntFieldDisplay("MaximumDifficulty", "Maximum Level", 15, 1, 15, "", false)]
[IntFieldDisplay("AlwaysAdvancedToDifficulty", "Always Advance To Level", 4, 2, Int32.MaxValue, "", false)]
[DoubleFieldDisplay("MinimumVolume", "Minimum Volume",  0.2, 0, 0.2, "db", false)] // this value cant be larger then 0.2 it seems
[IntFieldDisplay("TrialsPerLevel", "Trials Per Level", 2, 1, Int32.MaxValue, "", false)]
[BoolDisplay("ShortCircuiting", "Short Circuiting", false, false)]
[IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct to Advance", 1, 1, Int32.MaxValue, "", false)]
public class MotStandardAlgorithm : StandardDifficultyProgressionAlgorithm 
{
    /// <summary>
    /// Declared on this subclass so the MinimumVolume display attribute above has a property to
    /// bind; none of the other attributes names a property declared in this class.
    /// </summary>
    [DisplayInputField("MinimumVolume")]
    public double MinimumVolume { get; set; }
}

/// <summary>
/// Defaults are 2 lives, levels 1 to 10 within a 1 to 15 bound, 2 consecutive incorrect to step
/// down, and 2 correct at the maximum level to stop.
/// </summary>
[IntFieldDisplay("NumLives", "Num Lives", 2, 1, int.MaxValue, "", false)]
[IntFieldDisplay("MinimumDifficulty", "Minimum Level", 1, 1, 15, "", false)]
[IntFieldDisplay("MaximumDifficulty", "Maximum Level", 10, 1, 15, "", false)]
[IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", 1, 1, Int32.MaxValue, "", false)]
[IntFieldDisplay("NumConsecutiveIncorrectToLoseLife", "Consecutive Incorrect To Step Down", 2, 1, Int32.MaxValue, "", false)]
[IntFieldDisplay("MinCorrectAtMaxDifficultyToStop", "Min Correct At Max Level", 2, 1, Int32.MaxValue, "", false)]
public class MotLivesDifficultyAlgorithm : LivesDifficultyAlgorithm { }

/// <summary>
/// The bounds are not symmetric: starting and minimum levels allow 1 to 10 and the maximum allows 2
/// to 15. Hits to progress and errors to regress both need at least 2.
/// </summary>
[IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 10, "", false)]
[IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 10, "", false)]
[IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 15, 2, 15, "", false)]
[IntFieldDisplay("NumHitsToProgress", "NumHitsToProgress", 2, 2, 10, "", false)]
[IntFieldDisplay("NumErrorsToRegress", "NumErrorsToRegress", 2, 2, 10, "", false)]
[IntFieldDisplay("ProgressionStepSize", "ProgressionStepSize", 1, 1, 10, "", false)]
[IntFieldDisplay("RegressionStepSize", "RegressionStepSize", 1, 1, 10, "", false)]
public class MotSimpleStaircaseAlgorithmClass : SimpleStaircaseDifficultyAlgorithm { }

/// <summary>
/// Trials is a plain comma-separated string of the nine levels 2 through 10, not a list type.
/// </summary>
[StringFieldDisplay("Trials", "Trials", "2, 3, 4, 5, 6, 7, 8, 9, 10", false, false)]
public class MotFixedAlgorithm : FixedTrialsDifficultyAlgorithm { }

/// <summary>
/// All cutoffs and ratios are bounded 0 to 1. The defaults put the accuracy band at 0.6 to 0.8,
/// with Beta at 0.95.
/// </summary>
[IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 15, "", false)]
[IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15, "", false)]
[IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15, "", false)]
[DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("StartingRatio", "StartingRatio", 0.75, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("FallbackRatio", "FallbackRatio", 0.82, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("Beta", "Beta", 0.95, 0.0, 1.0, "", false)]
public class MotOnlineWeightedAlgorithm : OnlineWeightedAccuracyAlgorithm { }

/// <summary>
/// The fields match the online-weighted ones, except that InitialRatio and ProgressionRatio, both
/// defaulting to 0.75, take the place of StartingRatio.
/// </summary>
[IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 15, "", false)]
[IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15, "", false)]
[IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15, "", false)]
[DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("InitialRatio", "InitialRatio", 0.75, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("ProgressionRatio", "ProgressionRatio", 0.75, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("FallbackRatio", "FallbackRatio", 0.82, 0.0, 1.0, "", false)]
[DoubleFieldDisplay("Beta", "Beta", 0.95, 0.0, 1.0, "", false)]
public class MotRecencyWeightedAlgorithm : RecencyWeightedAccuracyAlgorithm{ }
}
