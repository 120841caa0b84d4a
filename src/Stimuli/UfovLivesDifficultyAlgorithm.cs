/*
 * Exposes the lives-based difficulty algorithm with six integer editor fields. Each attribute
 * gives the bound field name, a label, then a default, a lower bound and an upper bound. The
 * levels range from 1 to 15, and the counts have no upper limit.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    [IntFieldDisplayAttribute("NumLives", "Num Lives", 2, 1, int.MaxValue, "")]
    [IntFieldDisplayAttribute("MinimumDifficulty", "Minimum Level", 1, 1, 15, "")]
    [IntFieldDisplayAttribute("MaximumDifficulty", "Maximum Level", 10, 1, 15, "")]
    [IntFieldDisplayAttribute("MinimumCorrectToAdvance", "Minimum Correct To Advance", 1, 1, int.MaxValue, "")]
    [IntFieldDisplayAttribute("NumConsecutiveIncorrectToLoseLife", "Consecutive Incorrect To Step Down", 2, 1, int.MaxValue, "")]
    [IntFieldDisplayAttribute("MinCorrectAtMaxDifficultyToStop", "Min Correct At Max Level", 2, 1, int.MaxValue, "")]
    public class UfovLivesDifficultyAlgorithm : LivesDifficultyAlgorithm
    {
    }
}
