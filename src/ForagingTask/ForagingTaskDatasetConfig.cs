using RALNOFEN.Parameters.Algorithms;

namespace ForagingTask
{
    /// <summary>
    /// Algorithm decides when the trials stop. Trials holds the parsed JSON entries, which are read
    /// in order.
    /// </summary>
    public class ForagingTaskDatasetConfig
    {
        public IBinaryOutcomeAlgorithm Algorithm { get; private set; }
        public ForagingWrapper Trials;

        /// <summary>
        /// Initializes a new instance of the ForagingTaskDatasetConfig class.
        /// </summary>
        /// <param name="algorithm">The task's selection procedure.</param>
        public ForagingTaskDatasetConfig(IBinaryOutcomeAlgorithm algorithm, ForagingWrapper trials)
        {
            this.Algorithm = algorithm;
            this.Trials = trials;
        }
    }
}
