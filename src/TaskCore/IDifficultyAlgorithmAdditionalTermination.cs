using RALNOFEN.Parameters;

namespace TaskCore
{
    /// <summary>
    /// A rule that ends a difficulty-algorithm-controlled set early, beside the algorithm's own
    /// end: asked after each scored trial with the errors so far and the trials handed out so far.
    /// </summary>
    [PropertyGroupTitle("Additional Termination")]
    public interface IDifficultyAlgorithmAdditionalTermination : IPropertyGroup
    {
        bool ShouldTerminate(int numErrors, int totalTrials);
    }
}
