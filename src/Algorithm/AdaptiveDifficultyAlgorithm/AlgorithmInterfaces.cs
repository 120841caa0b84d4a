using System.Collections.Generic;
using LightJson;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    /// <summary>
    /// An algorithm whose run state can be saved and restored, so a task can resume where it
    /// stopped. With difficultyStateOnly only the difficulty-related state is restored.
    /// </summary>
    public interface ISerializableAdaptiveDifficultyAlgorithm : IAdaptiveDifficultyAlgorithm
    {
        JsonValue SerializeState();
        void DeserializeState(JsonValue json, bool difficultyStateOnly);
    }

    /// <summary>An algorithm that reports how close it is to its next step, from 0 to 1.</summary>
    public interface IAlgorithmWithProgress
    {
        double Progress { get; }
    }

    /// <summary>Turns the list of fixed difficulties into the sequence the trials run in.</summary>
    [PropertyGroupTitle("Fixed Difficulty Behavior")]
    public interface IFixedDifficultyAlgorithmBehavior : IPropertyGroup
    {
        List<int> Transform(List<int> originalTrials);
    }
}
