using CoreSequence;
using JALVOTIA.Core;
using TaskPattern;

namespace CoreEVT
{
    /// <summary>One CoreEVT trial: the stimulus is played and answered in the response view.</summary>
    public class CoreEVTTaskTrial : CoreTaskTrial
    {
    }

    /// <summary>
    /// What a trial runs with: its item, timing, and the answer that counts as correct (a trial
    /// whose correct answer is "" expects no answer).
    /// </summary>
    public class CoreEVTTaskTrialConfig : GeneralTaskTrialConfig, ISingleCorrectResponseProvider<string>
    {
        public CoreEVTItemConfig itemConfig;
        public CoreEVTTimingConfig timingConfig;
        public string CorrectResponse { get; set; }
        public bool CorrectTimeOut { get; set; }
        public bool disableResponseDuringStim;
        public bool unlimitedResponseTime;
    }

    /// <summary>
    /// Times come straight from the response. isCorrect and timedOut are set through the base
    /// class.
    /// </summary>
    public class CoreEVTTaskTrialResult : GeneralTaskTrialResult
    {
        public double presentationTime;
        public double responseTime;
        public double responseTimeHW;
        public double responseStartTime;
        public double responseStartTimeHW;
        public string response;
        public string correctResponse;
    }
}
