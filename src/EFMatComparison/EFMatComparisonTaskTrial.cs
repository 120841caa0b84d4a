/*
 * Comparison trial type that adds nothing to the general trial.
 */
using TaskPattern;

namespace EFMatComparison
{
    [System.Serializable]
    public class EFMatComparisonTaskTrial : GeneralTaskTrial
    {
    }
}
