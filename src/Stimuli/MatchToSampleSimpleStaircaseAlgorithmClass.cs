/*
 * Exposes the inherited simple staircase algorithm's settings to the editor for match-to-sample
 * and adds no logic.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Starting and minimum level stop at 10, but maximum level runs from 2 to 15. The hit and
    /// error counts cannot be set below 2.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 10)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 10)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 15, 2, 15)]
    [IntFieldDisplay("NumHitsToProgress", "NumHitsToProgress", 2, 2, 10)]
    [IntFieldDisplay("NumErrorsToRegress", "NumErrorsToRegress", 2, 2, 10)]
    [IntFieldDisplay("ProgressionStepSize", "ProgressionStepSize", 1, 1, 10)]
    [IntFieldDisplay("RegressionStepSize", "RegressionStepSize", 1, 1, 10)]
    public class MatchToSampleSimpleStaircaseAlgorithmClass : SimpleStaircaseDifficultyAlgorithm
    {
    }
}
