using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace EFMatCorsiDistractor
{
    /// <summary>
    /// Output of one trial; the task reads timedOut, responseTime and firstClickTime from it when
    /// scoring.
    /// </summary>
    public class EFMatCorsiDistractorResponderOutput : GeneralTaskResponderOutput
    {
        public int clearCount;

        public double responseTime;
        public double responseStart;
        public double firstClickTime;

        public List<int> tappedButtons;
        //  list of (tapped button index, correct button index, correctness, ms since start of last trial, ms since start of this trial) tuples
        public List<(int, int, bool, double, double)> actionLog;
    }
}
