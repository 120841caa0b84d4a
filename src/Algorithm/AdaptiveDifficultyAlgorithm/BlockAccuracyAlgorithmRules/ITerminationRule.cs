using LightJson;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.BlockAccuracyAlgorithmRules
{
    /// <summary>Decides from the block algorithm's counters when its run has ended.</summary>
    [PropertyGroupTitle("Termination Rule")]
    public interface ITerminationRule : IPropertyGroup
    {
        bool IsDone(BlockAccuracyAlgorithm hostAlgorithm);
        JsonValue SerializeState();
        void DeserializeState(JsonValue json);
    }
}
