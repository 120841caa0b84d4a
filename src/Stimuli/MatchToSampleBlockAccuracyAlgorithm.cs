/*
 * Adds editor display attributes to the inherited block-accuracy algorithm for the match-to-sample
 * task. The class body is empty, so all behaviour comes from the base class.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// The first string of each attribute names a setting this class does not declare itself, and
    /// the display text beside it is a separate label.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", display: "Starting Level", defaultValue: 1, 1, int.MaxValue)]
    [IntFieldDisplay("MaximumDifficulty", display: "Maximum Level", defaultValue: 10, 1, int.MaxValue)]
    [IntFieldDisplay("TrialsPerBlock", display: "Trials Per Block", defaultValue: 5, 1, int.MaxValue)]
    [IntFieldDisplay("MinimumCorrectToAdvance", display: "Minimum Correct To Advance", defaultValue: 3, 1, int.MaxValue)]
    [BoolDisplay("ShortCircuiting", "Short Circuiting", false)]
    public class MatchToSampleBlockAccuracyAlgorithm : BlockAccuracyAlgorithm
    {
    }
}
