/*
 * Exposes the recency-weighted accuracy algorithm with editor fields. It has three level fields
 * limited to 1–15 and six fractional fields limited to 0–1, including separate initial and
 * progression ratios.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    [IntFieldDisplayAttribute("StartingDifficulty", "StartingDifficulty", 1, 1, 15, "")]
    [IntFieldDisplayAttribute("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15, "")]
    [IntFieldDisplayAttribute("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15, "")]
    [DoubleFieldDisplayAttribute("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("InitialRatio", "InitialRatio", 0.75, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("ProgressionRatio", "ProgressionRatio", 0.75, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("FallbackRatio", "FallbackRatio", 0.82, 0.0, 1.0, "")]
    [DoubleFieldDisplayAttribute("Beta", "Beta", 0.95, 0.0, 1.0, "")]
    public class UfovRecencyWeightedAlgorithm : RecencyWeightedAccuracyAlgorithm
    {
    }
}
