/*
 * A trial's scored result: the obstacle flags, the response time and the trial number.
 */
using RALNOFEN.Psych.Record;
using Newtonsoft.Json;
using TaskPattern;
using UnityEngine;

namespace ForagingTask
{
    public class ForagingTaskTrialResult : GeneralTaskTrialResult
    {
        public ForagingTaskObstacleResult ObstacleResult { get; private set; }
        public double TimeOfUserResponse { get; private set; }
        public int TrialNumber { get; private set; }
        


        public ForagingTaskTrialResult(
            ForagingTaskObstacleResult obstacleResult,
            double timeOfUserResponse,
            int trialNumber)
        {
            ObstacleResult = obstacleResult;
            // The flags are also copied into the base fields isCorrect and timedOut, so code
            // working with the base type sees the same values. The obstacleResult argument must
            // not be null.
            isCorrect = obstacleResult.IsCorrect;
            timedOut = obstacleResult.TimedOut;
            TrialNumber = trialNumber;
            TimeOfUserResponse = timeOfUserResponse;
        }
    }
}
