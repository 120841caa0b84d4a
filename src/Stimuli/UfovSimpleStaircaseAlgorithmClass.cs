/*
 * Exposes the simple staircase difficulty algorithm with eight integer editor fields for its
 * levels, step counts, step sizes and minimum trial count.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    /// <summary>
    /// Start and minimum levels are limited to 1–10, while the maximum is limited to 2–15. Hit and
    /// error counts start at 2, and step sizes at 1.
    /// </summary>
    [IntFieldDisplayAttribute("StartingDifficulty", "StartingDifficulty", 1, 1, 10, "")]
    [IntFieldDisplayAttribute("MinimumDifficulty", "MinimumDifficulty", 1, 1, 10, "")]
    [IntFieldDisplayAttribute("MaximumDifficulty", "MaximumDifficulty", 15, 2, 15, "")]
    [IntFieldDisplayAttribute("NumHitsToProgress", "NumHitsToProgress", 2, 2, 10, "")]
    [IntFieldDisplayAttribute("NumErrorsToRegress", "NumErrorsToRegress", 2, 2, 10, "")]
    [IntFieldDisplayAttribute("ProgressionStepSize", "ProgressionStepSize", 1, 1, 10, "")]
    [IntFieldDisplayAttribute("RegressionStepSize", "RegressionStepSize", 1, 1, 10, "")]
    [IntFieldDisplayAttribute("MinimumTrialsBeforeTermination", "Min # of Trials Before Termination", 3, 1, int.MaxValue, "")]
    public class UfovSimpleStaircaseAlgorithmClass : SimpleStaircaseDifficultyAlgorithm
    {
    }
}
