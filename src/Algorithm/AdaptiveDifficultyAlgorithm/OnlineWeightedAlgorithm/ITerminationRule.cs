using LightJson;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.OnlineWeightedAlgorithm
{
    /// <summary>
    /// Decides from the trial and reversal counts when a run has ended. The state is saved with
    /// the algorithm's own.
    /// </summary>
    [PropertyGroupTitle("Termination Rule")]
    public interface ITerminationRule : IPropertyGroup
    {
        bool IsDone(int trials, int reversals);
        JsonValue SerializeState();
        void DeserializeState(JsonValue json);
    }
}
