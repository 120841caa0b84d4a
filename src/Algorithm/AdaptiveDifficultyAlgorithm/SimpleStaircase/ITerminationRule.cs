using LightJson;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase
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

namespace Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase
{
    /// <summary>
    /// Sizes a staircase step from its base size and how many steps in a row went the same way.
    /// </summary>
    [PropertyGroupTitle("Streak Behavior")]
    public interface IStreakBehavior : IPropertyGroup
    {
        int GetProgressionStepMagnitude(int baseStepMagnitude, int correctStreak);
        int GetRegressionStepMagnitude(int baseStepMagnitude, int errorStreak);
    }
}
