/*
 * Attaches editor defaults and bounds to four difficulty algorithms by subclassing each base type
 * without adding members. Each IntFieldDisplay or DoubleFieldDisplay gives a field key and a
 * label, followed by a default, a lower bound and an upper bound. The fixed-trials variant instead
 * takes its trial counts as one comma-separated string.
 */
using Algorithm;
using Algorithm.ItemSelector;
using RALNOFEN.Parameters;
using CoreGilt;
using NewMuri;
using SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TMPro;
using UnityEngine;

namespace Stimuli
{
    /// <summary>
    /// Staircase defaults start at 1 within 1 to 10 and cap at 15 within 2 to 15, stepping by 1
    /// after 2 hits or 2 errors; the hit and error counts cannot be set below 2.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 10)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 10)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 15, 2, 15)]
    [IntFieldDisplay("NumHitsToProgress", "NumHitsToProgress", 2, 2, 10)]
    [IntFieldDisplay("NumErrorsToRegress", "NumErrorsToRegress", 2, 2, 10)]
    [IntFieldDisplay("ProgressionStepSize", "ProgressionStepSize", 1, 1, 10)]
    [IntFieldDisplay("RegressionStepSize", "RegressionStepSize", 1, 1, 10)]
    public class CoreEVTSimpleStaircaseAlgorithmClass : Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircaseDifficultyAlgorithm
    {
    }

    /// <summary>
    /// Nine trial counts, 2 through 10, given together as a single string.
    /// </summary>
    [StringFieldDisplay("Trials", "Trials", "2, 3, 4, 5, 6, 7, 8, 9, 10")]
    public class CoreEVTFixedAlgorithm : Algorithm.AdaptiveDifficultyAlgorithm.FixedTrialsDifficultyAlgorithm
    {
    }

    /// <summary>
    /// Starting, minimum and maximum difficulty all default to 1, so difficulty stays at 1 until
    /// the range is widened; every cutoff, ratio and Beta is held between 0 and 1.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15)]
    [DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0f, 1f)]
    [DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0f, 1f)]
    [DoubleFieldDisplay("StartingRatio", "StartingRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay("FallbackRatio", "FallbackRatio", 0.82, 0f, 1f)]
    [DoubleFieldDisplay("Beta", "Beta", 0.95, 0f, 1f)]
    public class CoreEVTOnlineWeightedAlgorithm : Algorithm.AdaptiveDifficultyAlgorithm.OnlineWeightedAccuracyAlgorithm
    {
    }


    /// <summary>
    /// Same difficulty bounds and cutoffs as the online-weighted variant, but with separate
    /// InitialRatio and ProgressionRatio fields in place of StartingRatio.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15)]
    [DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0f, 1f)]
    [DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0f, 1f)]
    [DoubleFieldDisplay("InitialRatio", "InitialRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay("ProgressionRatio", "ProgressionRatio", 0.75, 0f, 1f)]
    [DoubleFieldDisplay("FallbackRatio", "FallbackRatio", 0.82, 0f, 1f)]
    [DoubleFieldDisplay("Beta", "Beta", 0.95, 0f, 1f)]
    public class CoreEVTRecencyWeightedAlgorithm : Algorithm.AdaptiveDifficultyAlgorithm.RecencyWeightedAccuracyAlgorithm
    {
    }



}
