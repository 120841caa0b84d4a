/*
 * Attaches parameter display settings to the inherited online weighted accuracy algorithm for
 * match-to-sample. No members are added.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// All three level settings default to 1 within 1 to 15, and the five double settings default
    /// between 0.6 and 0.95 within 0.0 to 1.0. Each label repeats its key string verbatim.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15)]
    [DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0.0, 1.0)]
    [DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0.0, 1.0)]
    [DoubleFieldDisplay("StartingRatio", "StartingRatio", 0.75, 0.0, 1.0)]
    [DoubleFieldDisplay("FallbackRatio", "FallbackRatio", 0.82, 0.0, 1.0)]
    [DoubleFieldDisplay("Beta", "Beta", 0.95, 0.0, 1.0)]
    
    public class MatchToSampleOnlineWeightedAlgorithm : OnlineWeightedAccuracyAlgorithm
    {
        
    }
}
