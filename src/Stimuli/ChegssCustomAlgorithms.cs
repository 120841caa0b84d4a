/*
 * Declares the adaptive difficulty algorithm variants offered for the Chegss task. Each one
 * subclasses an existing algorithm type and attaches field-display attributes. Each attribute
 * gives a field key, a label, a default and a minimum and maximum. The key is what a property
 * binds to, as the MinimumVolume attribute and its DisplayInputField show. The subclasses add no
 * logic and only one extra property. Behaviour comes from the base algorithms, while these
 * attributes set what an operator sees and may enter. ChegssTaskStageInfo lists all seven classes
 * as the choices for its Algorithm property.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    /// <summary>
    /// Block settings have no upper limit beyond int.MaxValue, and the defaults are 5 trials per
    /// block with 3 correct to advance. Each field is bounded on its own, and no attribute ties
    /// MinimumCorrectToAdvance to TrialsPerBlock.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "Starting Level", defaultValue: 1, minValue: 1, maxValue: int.MaxValue)]
    [IntFieldDisplay("MaximumDifficulty", "Maximum Level", defaultValue: 10, minValue: 1, maxValue: int.MaxValue)]
    [IntFieldDisplay("TrialsPerBlock", "Trials Per Block", defaultValue: 5, minValue: 1, maxValue: int.MaxValue)]
    [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", defaultValue: 3, minValue: 1, maxValue: int.MaxValue)]
    [BoolDisplay("ShortCircuiting", "Short Circuiting", false)]
    public class ChegssBlockAccuracyAlgorithm : BlockAccuracyAlgorithm
    {

    }
    /// <summary>
    /// Levels here are capped at 15, with the maximum defaulting to that cap. MinimumVolume accepts
    /// 0 to 0.2 and defaults to the top of that range. AlwaysAdvancedToDifficulty has a minimum of
    /// 2 and a default of 4.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "Starting Level", defaultValue: 1, minValue: 1, maxValue: 15)]
    [IntFieldDisplay("MaximumDifficulty", "Maximum Level", defaultValue: 15, minValue: 1, maxValue: 15)]
    [DoubleFieldDisplay("MinimumVolume", "Minimum Volume", defaultValue: 0.2, minValue: 0, maxValue: 0.2, displayUnits: "db")]
    [IntFieldDisplay("TrialsPerLevel", "Trials Per Level", defaultValue: 2, minValue: 1, maxValue: int.MaxValue)]
    [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct to Advance", defaultValue: 1, minValue: 1, maxValue: int.MaxValue)]
    [IntFieldDisplay("AlwaysAdvancedToDifficulty", "Always Advance To Level", defaultValue: 4, minValue: 2, maxValue: int.MaxValue)]
    [BoolDisplay("ShortCircuiting", "Short Circuiting", false)]
    public class ChegssStandardAlgorithm : StandardDifficultyProgressionAlgorithm
    {

        /// <summary>
        /// This is the only property the file adds. Its key matches the DoubleFieldDisplay entry
        /// above, which supplies its label, its 0.2 default and its range.
        /// </summary>
        [DisplayInputField("MinimumVolume")] public double MinimumVolume { get; set; }
    }
    
    /// <summary>
    /// Levels run from 1 up to a cap of 15, defaulting to 1 and 10, and no StartingDifficulty field
    /// is declared for this variant. The label "Consecutive Incorrect To Step Down" differs from
    /// its key NumConsecutiveIncorrectToLoseLife; the key does the binding, the label is display
    /// text only.
    /// </summary>
    [IntFieldDisplay("NumLives", "Num Lives", defaultValue: 2, minValue: 1, maxValue: int.MaxValue)]
    [IntFieldDisplay("MinimumDifficulty", "Minimum Level", defaultValue: 1, minValue: 1, maxValue: 15)]
    [IntFieldDisplay("MaximumDifficulty", "Maximum Level", defaultValue: 10, minValue: 1, maxValue: 15)]
    [IntFieldDisplay("MinimumCorrectToAdvance", "Minimum Correct To Advance", defaultValue: 1, minValue: 1, maxValue: int.MaxValue)]
    [IntFieldDisplay("NumConsecutiveIncorrectToLoseLife", "Consecutive Incorrect To Step Down", defaultValue: 2, minValue: 1, maxValue: int.MaxValue)]
    [IntFieldDisplay("MinCorrectAtMaxDifficultyToStop", "Min Correct At Max Level", defaultValue: 2, minValue: 1, maxValue: int.MaxValue)]

    public class ChegssLivesDifficultyAlgorithm : LivesDifficultyAlgorithm
    {
        
    }
    /// <summary>
    /// Starting and minimum levels are capped at 10 while the maximum may reach 15. The hit and
    /// error counts both require at least 2, and step sizes run from 1 to 10. Labels repeat the
    /// keys verbatim.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", defaultValue: 1, minValue: 1, maxValue: 10)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", defaultValue: 1, minValue: 1, maxValue: 10)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", defaultValue: 15, minValue: 2, maxValue: 15)]
    [IntFieldDisplay("NumHitsToProgress", "NumHitsToProgress", defaultValue: 2, minValue: 2, maxValue: 10)]
    [IntFieldDisplay("NumErrorsToRegress", "NumErrorsToRegress", defaultValue: 2, minValue: 2, maxValue: 10)]
    [IntFieldDisplay("ProgressionStepSize", "ProgressionStepSize", defaultValue: 1, minValue: 1, maxValue: 10)]
    [IntFieldDisplay("RegressionStepSize", "RegressionStepSize", defaultValue: 1, minValue: 1, maxValue: 10)]
    
    public class ChegssSimpleStaircaseAlgorithmClass : SimpleStaircaseDifficultyAlgorithm
    {
    }
    /// <summary>
    /// This is a single free-text field with no range. Its default lists nine comma-separated
    /// values, 2 through 10.
    /// </summary>
    [StringFieldDisplay("Trials", "Trials", defaultValue: "2, 3, 4, 5, 6, 7, 8, 9, 10")]
    public class ChegssFixedAlgorithm : FixedTrialsDifficultyAlgorithm
    {
    }
    /// <summary>
    /// Cutoffs and ratios are all bounded to 0..1, with cutoff defaults of 0.6 and 0.8.
    /// StartingDifficulty, MinimumDifficulty and MaximumDifficulty all default to 1, so the default
    /// settings span a single level until the maximum is raised.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", defaultValue: 1, minValue: 1, maxValue: 15)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", defaultValue: 1, minValue: 1, maxValue: 15)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", defaultValue: 1, minValue: 1, maxValue: 15)]
    [DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", defaultValue: 0.6, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", defaultValue: 0.8, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("StartingRatio", "StartingRatio", defaultValue: 0.75, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("FallbackRatio", "FallbackRatio", defaultValue: 0.82, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("Beta", "Beta", defaultValue: 0.95, minValue: 0, maxValue: 1)]

    public class ChegssOnlineWeightedAlgorithm : OnlineWeightedAccuracyAlgorithm
    {
}
    /// <summary>
    /// This variant has the same level and cutoff fields as the online weighted one. It declares
    /// InitialRatio and ProgressionRatio, both defaulting to 0.75, in place of StartingRatio, and
    /// it keeps FallbackRatio 0.82 and Beta 0.95.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", defaultValue: 1, minValue: 1, maxValue: 15)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", defaultValue: 1, minValue: 1, maxValue: 15)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", defaultValue: 1, minValue: 1, maxValue: 15)]
    [DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", defaultValue: 0.6, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", defaultValue: 0.8, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("InitialRatio", "InitialRatio", defaultValue: 0.75, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("ProgressionRatio", "ProgressionRatio", defaultValue: 0.75, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("FallbackRatio", "FallbackRatio", defaultValue: 0.82, minValue: 0, maxValue: 1)]
    [DoubleFieldDisplay("Beta", "Beta", defaultValue: 0.95, minValue: 0, maxValue: 1)]
   public class ChegssRecencyWeightedAlgorithm : RecencyWeightedAccuracyAlgorithm
    {
    }
}
