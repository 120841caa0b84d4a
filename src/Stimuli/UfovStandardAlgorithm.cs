/*
 * Exposes the standard difficulty progression algorithm with editor fields for levels, trials per
 * level and advancing, plus a short-circuiting switch that defaults to off.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Utility;
using Debug = UnityEngine.Debug;

namespace Stimuli
{
    [IntFieldDisplayAttribute("StartingDifficulty", "Starting Level", 1, 1, 15, "")]
    [IntFieldDisplayAttribute("MaximumDifficulty", "Maximum Level", 15, 1, 15, "")]
    [IntFieldDisplayAttribute("TrialsPerLevel", "Trials Per Level", 2, 1, int.MaxValue, "")]
    [IntFieldDisplayAttribute("MinimumCorrectToAdvance", "Minimum Correct to Advance", 1, 1, int.MaxValue, "")]
    [IntFieldDisplayAttribute("AlwaysAdvancedToDifficulty", "Always Advance To Level", 4, 2, int.MaxValue, "")]
    [BoolDisplayAttribute("ShortCircuiting", "Short Circuiting", false)]
    public class UfovStandardAlgorithm : StandardDifficultyProgressionAlgorithm {}
}
