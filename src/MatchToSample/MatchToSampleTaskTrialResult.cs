/*
 * Per-trial record filled in by EvaluateTrial; response is empty on timeout, and correctResponse
 * comes from the item's trial.
 */
using UnityEngine;
using TaskPattern;

namespace MatchToSample {
    public class MatchToSampleTaskTrialResult : GeneralTaskTrialResult {
        public double presentationTime;
        public double responseTime;
        public double responseTimeHW;
        public double responseStartTime;
        public double responseStartTimeHW;
        public string response;
        public string correctResponse;
    }
}
