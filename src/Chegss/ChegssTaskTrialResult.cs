/*
 * Result of one trial, filled in by ChegssTask.EvaluateTrial; the HW fields hold hardware-timed
 * counterparts, and response is empty on timeout.
 */
using NewMuri;
using TaskPattern;
using UnityEngine;

namespace Chegss {
    public class ChegssTaskTrialResult: GeneralTaskTrialResult {
        public double presentationTime; // time to audio stim begin
        public double responseTime; // reaction time
        public double responseTimeHW;
        public double responseStartTime;
        public double responseStartTimeHW;
        public string response;
        public string correctResponse;
    }
}
