/*
 * Per-trial values filled by UfovTask.EvaluateTrial; responseTime is -1 on timeout and
 * centralStimType is "Long" or "Short".
 */
using TaskPattern;

namespace Ufov
{
    public class UfovTaskTrialResult : GeneralTaskTrialResult
    {
        public int selectedFocus;
        public bool isFocusCorrect;
        public int selectedTarget;
        public bool isTargetCorrect;

        public double presentationTime;
        public double responseTime;

        public int trialNum;
        public string centralStimType;
        public string targetStimLocation;

        public float presentationDuration;
        public double stimDuration;
        
    }
}
