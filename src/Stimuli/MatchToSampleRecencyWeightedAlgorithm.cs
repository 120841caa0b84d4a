/*
 * Supplies editor display attributes for the inherited recency-weighted accuracy algorithm in
 * match-to-sample. The class body stays empty.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;

namespace Stimuli
{
    /// <summary>
    /// Uses the same level and cutoff defaults as the online weighted variant. In place of
    /// StartingRatio it has separate InitialRatio and ProgressionRatio keys, each defaulting to
    /// 0.75.
    /// </summary>
    [IntFieldDisplay("StartingDifficulty", "StartingDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MinimumDifficulty", "MinimumDifficulty", 1, 1, 15)]
    [IntFieldDisplay("MaximumDifficulty", "MaximumDifficulty", 1, 1, 15)]
    [DoubleFieldDisplay("MinAccuracyCutoff", "MinAccuracyCutoff", 0.6, 0.0, 1.0)]
    [DoubleFieldDisplay("MaxAccuracyCutoff", "MaxAccuracyCutoff", 0.8, 0.0, 1.0)]
    [DoubleFieldDisplay("InitialRatio", "InitialRatio", 0.75, 0.0, 1.0)]
    [DoubleFieldDisplay("ProgressionRatio", "ProgressionRatio", 0.75, 0.0, 1.0)]
    [DoubleFieldDisplay("FallbackRatio", "FallbackRatio",0.82, 0.0, 1.0)]
    [DoubleFieldDisplay("Beta", "Beta", 0.95, 0.0, 1.0)]
    
    public class MatchToSampleRecencyWeightedAlgorithm : RecencyWeightedAccuracyAlgorithm
    {
    }
}
