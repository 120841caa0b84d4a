/*
 * Configures the inherited lives-based difficulty algorithm for match-to-sample only through
 * display attributes. The empty class adds no logic.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Minimum and maximum level are held to 1 through 15, while the lives and count settings run
    /// from 1 to int.MaxValue. The key NumConsecutiveIncorrectToLoseLife is shown under a label
    /// about stepping down.
    /// </summary>
    [IntFieldDisplay("NumLives", display: "Num Lives", defaultValue: 2, 1, int.MaxValue)]
    [IntFieldDisplay("MinimumDifficulty", display: "Minimum Level", defaultValue: 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", display: "Maximum Level", defaultValue: 10, 1, 15)]
    [IntFieldDisplay("MinimumCorrectToAdvance", display: "Minimum Correct To Advance", defaultValue: 1, 1, int.MaxValue)]
    [IntFieldDisplay("NumConsecutiveIncorrectToLoseLife", display: "Consecutive Incorrect To Step Down", defaultValue: 2, 1, int.MaxValue)]
    [IntFieldDisplay("MinCorrectAtMaxDifficultyToStop",display: "Min Correct At Max Level", defaultValue: 2, 1, int.MaxValue)]
    public class MatchToSampleLivesDifficultyAlgorithm : LivesDifficultyAlgorithm
    {
    }
}
