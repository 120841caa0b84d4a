/*
 * Offers the fixed-trials difficulty algorithm with a Trials choice from two to ten.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli
{
    [StringFieldDisplayAttribute("Trials", "Trials", "2, 3, 4, 5, 6, 7, 8, 9, 10")]
    public class UfovFixedAlgorithm : FixedTrialsDifficultyAlgorithm
    {
    }
}
