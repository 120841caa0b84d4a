/*
 * Scored result of one trial, built by VoiceTask.EvaluateTrial, pairing the expected and selected
 * values with the obstacle result, the response time and the trial number.
 */
using EFMAT.RALNOFENLogging;
using TaskPattern;
using TaskPattern.Accumulators;
using UnityEngine;

namespace VoiceTask
{
    public class VoiceTaskTrialResult : GeneralTaskTrialResult
    {
        public int CorrectAnswer { get; private set; }
        public int ResponseValue { get; private set; }

        public VoiceTaskObstacleResult ObstacleResult { get; private set; }

        public double TimeOfUserResponse { get; private set; }
        public int TrialNumber { get; private set; }

        /// <summary>
        /// ResponseValue is -1 for a timed-out trial; the inherited timedOut flag is set by the
        /// caller's object initializer, not here.
        /// </summary>
        public VoiceTaskTrialResult(int correctAnswer, int responseValue, VoiceTaskObstacleResult obstacleResult, double timeOfUserResponse, int trialNumber)
        {
            CorrectAnswer = correctAnswer;
            ResponseValue = responseValue;
            ObstacleResult = obstacleResult;
            TrialNumber = trialNumber;
            TimeOfUserResponse = timeOfUserResponse;
        }

    }
}
