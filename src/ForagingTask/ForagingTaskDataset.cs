using UnityEngine;
using RALNOFEN.Parameters;
using TaskPattern;
using Stimuli;

namespace ForagingTask
{
    /// <summary>
    /// Provides an <see cref="ITaskDataset"/> for the Foraging task.
    /// </summary>
    public class ForagingTaskDataset : ITaskDataset
    {
        /// <summary>
        /// Holds the latest item. It is null until the first NextTrial call, which is how the index
        /// reset is detected.
        /// </summary>
        public ForagingTaskDatasetItem Trial { get; protected set; }
        public ForagingTaskTrialEvaluator Evaluator { get; protected set; }

        private readonly ForagingTaskDatasetConfig config;
        /// <summary>
        /// This is an index into config.Trials.trials.
        /// </summary>
        private int currentTrial;

        public ForagingTaskDataset(ForagingTaskDatasetConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// Creates an evaluator object to evaluate user responses.
        /// </summary>
        /// <returns>An evaluator object.</returns>
        protected ForagingTaskTrialEvaluator CreateEvaluator(ForagingTaskDatasetItem trial)
        {
            return new ForagingTaskTrialEvaluator(trial);
        }

        /// <summary>
        /// Checks that trial data is present for the dataset.
        /// </summary>
        /// <returns>This dataset.</returns>
        public ForagingTaskDataset CreateTrials()
        {
            // Missing trial data is only logged. The method returns this in both cases so it can
            // be chained after the constructor.
            if (config.Trials == null)
            {
                Debug.LogError("Cannot create Foraging trials with no trial data");
                return this;
            }

            return this;
        }

        /// <summary>
        /// Generates a specification for a Foraging trial.
        /// </summary>
        /// <returns>A trial item specification.</returns>
        public virtual ForagingTaskDatasetItem NextTrial()
        {
            // The algorithm is checked before the list, so the run can stop before every entry has
            // been used.
            if (config.Algorithm.IsDone())
            {
                return null;
            }

            // The first call starts at 0 and later calls advance by one. With 3 entries, calls
            // return items 0, 1 and 2, then null.
            if (Trial == null)
            {
                currentTrial = 0;
            }
            else
            {
                currentTrial++;
                if (currentTrial >= config.Trials.trials.Length)
                {
                    return null;
                }
            }
            
            // Each call builds a fresh, reshuffled item and replaces Evaluator with it, so
            // evaluation always uses the current correctIndex.
            Trial = new ForagingTaskDatasetItem(
                config.Trials.trials[currentTrial].incorrectWords,
                config.Trials.trials[currentTrial].correctWord);

            Evaluator = CreateEvaluator(Trial);
            return Trial;
        }
    }
}
