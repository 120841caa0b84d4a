/*
 * Per-trial result record. Back2Task.EvaluateTrial fills the times, response, correctResponse,
 * correctness and timeout fields. response holds -1 when the trial timed out.
 */
using System.Collections.Generic;
using TaskPattern;

namespace Back2
{
    public class Back2TaskTrialResult : GeneralTaskTrialResult
    {
        public int hits;
        public int misses;
        public int falseAlarms;
        public bool perfectAnswer;
        public bool timedOut;
        public int lastSelectedIndex;
        public double presentationTime;
        public double endTime;
        public double responseTime;
        public double responseStartTime;
        public int response;
        public int correctResponse;
        public List<int> responseSequence;
    }
}
