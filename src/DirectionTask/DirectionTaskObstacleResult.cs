/*
 * Holds the outcome of one response, fixed at construction: the chosen direction, whether it was
 * correct and whether it timed out.
 */
namespace DirectionTask
{
    public class DirectionTaskObstacleResult
    {
        /// <summary>
        /// On timeout, DirectionTask stores -1 cast to StimulusDirection here.
        /// </summary>
        public DirectionTaskDataset.Input.StimulusDirection SelectedDirection { get; private set; }
        public bool IsCorrect { get; private set; }
        public bool TimedOut { get; private set; }

        public DirectionTaskObstacleResult(DirectionTaskDataset.Input.StimulusDirection selectedDirection, bool isCorrect, bool timedOut)
        {
            SelectedDirection = selectedDirection;
            IsCorrect = isCorrect;
            TimedOut = timedOut;
        }
    }
}
