/*
 * Scores one trial against the stimulus direction stored when the trial was created.
 */
using TaskPattern;
using DirectionTaskDataset.Input;

namespace DirectionTaskDataset
{
    public class DirectionTaskTrialEvaluator: ITrialEvaluator
    {
        private readonly DirectionTaskDatasetItem _trial;

        public DirectionTaskTrialEvaluator(DirectionTaskDatasetItem trial)
        {
            _trial = trial;
        }
        
        public bool Evaluate(bool timedOut, StimulusDirection selectedDirection)
        {
            // A timed-out response is wrong even when the selected direction matches.
            return (!timedOut && selectedDirection.Equals(_trial.StimDirection));
        }
    }
}
