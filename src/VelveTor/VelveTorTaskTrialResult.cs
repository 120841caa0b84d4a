/*
 * Per-trial record that VelveTorTask.EvaluateTrial fills with the presentation and response times,
 * the chosen response (0 on timeout), correctness and the timeout flag. Feedback properties, the
 * trial logger and the accumulator read it from there.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;

namespace NewVelveTor
{
    public class VelveTorTaskTrialResult : GeneralTaskTrialResult
    {
        public int hits = 0;
        public int misses = 0;
        public int falseAlarms = 0;
        public bool perfectAnswer = false;

        public bool timeOut = false;
        public int lastSelectedIndex;

        public double presentationTime;
        public double endTime;
        public double responseTime;
        public double responseStartTime;
        public double responseTimeHW;
        public double responseStartTimeHW;
        public int response;
        public List<int> responseSequence;
    }
}
