/*
 * Gives the inherited fixed-trials algorithm a default Trials value for match-to-sample: a single
 * comma-separated string running from 2 to 10.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;

namespace Stimuli
{
    [StringFieldDisplay("Trials", display: "Trials", defaultValue: "2, 3, 4, 5, 6, 7, 8, 9, 10")]
    public class MatchToSampleFixedAlgorithm : FixedTrialsDifficultyAlgorithm
    {
        
    }
}
