using LightJson;

namespace RALNOFEN.Parameters.Algorithms
{
    /// <summary>An algorithm that steers a task's controlled parameters from trial to trial.</summary>
    [PropertyGroupTitle("Algorithm")]
    public interface IAlgorithm : IPropertyGroup
    {
        /// <summary>True once the algorithm has run its course.</summary>
        bool IsDone();

        /// <summary>What the algorithm did for the current trial, for the trial log.</summary>
        JsonObject GetTrialMetaData();
    }

    /// <summary>An algorithm fed with one correct/incorrect outcome per trial.</summary>
    public interface IBinaryOutcomeAlgorithm : IAlgorithm
    {
        /// <summary>Starts a run; guessRate is the chance of a correct answer by guessing.</summary>
        void Initialize(double guessRate);

        void SubmitTrialResult(bool correct);
    }
}
