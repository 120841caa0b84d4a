/*
 * Output of one Corsi trial sequence that EvaluateTrial reads; when timedOut is true, the result
 * stores -1.0 instead of responseTime.
 */
using System.Collections.Generic;
using CoreSequence;

namespace EFMatCorsi
{

    public class EFMatCorsiTrialSequenceOutput : GeneralTrialSequenceOutput
    {
        public double responseTime;
        public double responseStart;
        public bool timedOut;
        public List<int> tappedButtons;
        public int clearCount;
        public List<(int, int, bool, double, double)> actionLog;
    }

}
