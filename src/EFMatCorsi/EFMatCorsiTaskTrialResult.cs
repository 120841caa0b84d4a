/*
 * Per-trial result that EFMatCorsiTask.EvaluateTrial fills from the sequence output and the
 * scoring, then passes on to logging and the accumulator.
 */
using System.Collections.Generic;

using TaskPattern;

namespace EFMatCorsi
{

    public class EFMatCorsiTaskTrialResult : GeneralTaskTrialResult
    {
        // Response Information
        public double presentationTime;
        /// <summary>
        /// Set to -1.0 when the trial timed out.
        /// </summary>
        public double responseTime;
        public double responseStartTime;
        public bool perfectAnswer;
        public List<int> response;
        public int clearCount;
        public int tappedButtonCount;
        public int numberPerfect;
        public int numberImperfect;

        public List<(int, int, bool, double, double)> actionLog;
    }

}
