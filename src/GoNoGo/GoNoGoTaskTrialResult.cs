/*
 * General trial result that GoNoGoTask.EvaluateTrial fills with the trial number, evaluator
 * output, chosen nav index (-1 when none) and both raw responses.
 */
using TaskPattern;
using UnityEngine;

namespace GoNoGo
{
    public class GoNoGoTaskTrialResult : GeneralTaskTrialResult
    {
        public int TrialNumber;
        public GoNoGoTaskTrialEvaluatorOutput EvaluatorOutput;
        public int RespondedNavIndex;
        public GoNoGoCollectibleResponse collectibleResponse;
        public GoNoGoNavResponse navResponse;
    }
}
