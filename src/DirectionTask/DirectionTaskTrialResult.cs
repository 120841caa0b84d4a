/*
 * Holds the result of one trial, fixed at construction; it is built in DirectionTask.EvaluateTrial
 * and read by logging, the accumulator and feedback.
 */
using TaskPattern;

namespace DirectionTask
{
    public class DirectionTaskTrialResult : GeneralTaskTrialResult
    {
        /// <summary>
        /// Stimulus and response directions are stored side by side; on timeout ResponseDirection
        /// is -1 cast to StimulusDirection.
        /// </summary>
        public DirectionTaskDataset.Input.StimulusDirection StimDirection { get; private set; }
        public DirectionTaskDataset.Input.StimulusDirection ResponseDirection { get; private set; }
        public DirectionTaskObstacleResult ObstacleResult { get; private set; }
        /// <summary>
        /// Epoch time taken from the responder output's responseTimeEpoch.
        /// </summary>
        public double TimeOfUserResponse { get; private set; }
        /// <summary>
        /// The trial's number at evaluation time; NextTrial increments the trial's own counter
        /// afterwards, so this value stays as recorded.
        /// </summary>
        public int TrialNumber { get; private set; }

        public DirectionTaskTrialResult(DirectionTaskDataset.Input.StimulusDirection stimDirection, 
                                        DirectionTaskDataset.Input.StimulusDirection responseDirection, 
                                        DirectionTaskObstacleResult obstacleResult,
                                        double timeOfUserResponse, 
                                        int trialNumber)
        {
            StimDirection = stimDirection;
            ResponseDirection = responseDirection;
            ObstacleResult = obstacleResult;
            TrialNumber = trialNumber;
            
            TimeOfUserResponse = timeOfUserResponse;
        }
    }
}
