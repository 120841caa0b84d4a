/*
 * Per-trial result filled by MotTask.EvaluateTrial; responseTime is -1 when the trial timed out.
 */
using TaskPattern;

using UnityEngine;


namespace Mot{
    public class MotTaskTrialResult: GeneralTaskTrialResult{
        public int selectedInt;
        public double presentationTime;
        public double responseTime;

        public int trialNum;
        public string responseKey;
    }
    
}
