/*
 * Exposes the online weighted-accuracy algorithm with editor fields. It has three level fields
 * limited to 1–15 and five fractional fields limited to 0–1.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    /// <summary>
    /// Each field gives a default followed by a lower and an upper bound; the accuracy cutoffs
    /// default to 0.6 and 0.8.
    /// </summary>
    [IntFieldDisplayAttribute("StartingDifficulty", "StartingDifficulty", 1, 1, 15, "")]
    [IntFieldDisplayAttribute("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15, "")]
    [IntFieldDisplayAttribute("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15, "")]
    [DoubleFieldDisplayAttribute("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("StartingRatio", "StartingRatio", 0.75, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("FallbackRatio", "FallbackRatio", 0.82, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("Beta", "Beta", 0.95, 0.0, 1.0, "")]
    public class UfovOnlineWeightedAlgorithm : OnlineWeightedAccuracyAlgorithm
    {
    }
}
