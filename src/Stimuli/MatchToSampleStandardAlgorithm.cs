/*
 * Declares the editor-facing settings of the inherited standard progression algorithm for
 * match-to-sample, with no code of its own.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;

namespace Stimuli
{
    [IntFieldDisplay("StartingDifficulty", display: "Starting Level", defaultValue: 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", display: "Maximum Level", defaultValue: 15, 1, 15)]
    [IntFieldDisplay("TrialsPerLevel", display: "Trials Per Level", defaultValue : 2, 1, int.MaxValue)]
    [IntFieldDisplay("MinimumCorrectToAdvance", display: "Minimum Correct to Advance", defaultValue: 1, 1, int.MaxValue)]
    [IntFieldDisplay("AlwaysAdvancedToDifficulty", display: "Always Advance To Level", defaultValue: 4, 2 )]
    [BoolDisplay("ShortCircuiting", "Short Circuiting", false)]
    public class MatchToSampleStandardAlgorithm : StandardDifficultyProgressionAlgorithm
    {
    }
    
}
