using RALNOFEN.Parameters.Algorithms;

namespace Stimuli.Pipes
{
    /// <summary>
    /// The settings the pipes engine reads from an assessment's task configuration.
    /// </summary>
    public interface ICRMPipesTask
    {
        BoardGenerationType BoardGenerationType { get; }

        /// <summary>
        /// Whether Solve reveals path cells in place, one for every two right answers of the round
        /// (plus one), instead of limiting the turns.
        /// </summary>
        bool EnableBoostMechanic();

        /// <summary>
        /// Seconds between two cells revealed by the boost.
        /// </summary>
        float RevealTimeDelay();

        IBinaryOutcomeAlgorithm GetAlgorithm();
    }
}
