using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using TaskPattern;
using DirectionTaskDataset.Input;
using DirectionTask;

namespace DirectionTaskDataset
{
    /// <summary>
    /// Produces one trial at a time from the configured direction source until the algorithm
    /// reports done.
    /// </summary>
    public class DirectionTaskDataset : ITaskDataset
    {
        private readonly DirectionTaskDatasetConfig config;

        public DirectionTaskDatasetItem Trial { get; protected set; }
        public DirectionTaskTrialEvaluator Evaluator { get; protected set; }

        public DirectionTaskDataset(DirectionTaskDatasetConfig config)
        {
            this.config = config;

            // A dataset is one trial sequence, so its direction is drawn here for the
            // TrialSequence frequency.
            if (config.StimulusDirection is RandomizingStimulusPropertyGroup randomizeProperties)
            {
                randomizeProperties.InitiatePhase(GenerationPhase.TrialSequence);
            }
        }
      
        protected DirectionTaskTrialEvaluator CreateEvaluator(DirectionTaskDatasetItem trial)
        {
            return new DirectionTaskTrialEvaluator(trial); 
        }

        /// <summary>
        /// Trials are made lazily by NextTrial; this just returns the instance.
        /// </summary>
        public DirectionTaskDataset CreateTrials()
        {
            return this;
        }

        public virtual DirectionTaskDatasetItem NextTrial()
        {
            //Check if algorithm is done before generating the next trial...
            if (config.Algorithm.IsDone())
            {
                // Null marks the end of trials; Trial and Evaluator keep their previous values.
                return null;
            }
            
            //Update the direction offset
            if (config.StimulusDirection is RandomizingStimulusPropertyGroup randomizeProperties)
            {
                // Advances per-trial randomization before the direction is read.
                randomizeProperties.InitiatePhase(GenerationPhase.PerTrial);
            }
            
            //Grab trial direction...
            StimulusDirection direction = config.StimulusDirection.GetDirection();
            // Left and Down are targets; Up, Right and None are not.
            bool isTarget = (direction == StimulusDirection.Left || direction == StimulusDirection.Down);
            Trial = new DirectionTaskDatasetItem(direction, isTarget);
            //Evaluate the algorithm on how to record the trial...
            Evaluator = CreateEvaluator(Trial);
            return this.Trial;
        }
    }
}
