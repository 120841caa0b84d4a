using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// One scored trial. response is the chosen button (1 for choice A, 2 for choice B), or 0 when the
/// trial timed out. Times are epoch seconds from the response step.
/// </summary>
public class MuriStarterTaskTrialResult : GeneralTaskTrialResult {
    public int trialNumber;
    public string stimulus;
    public string choiceA;
    public string choiceB;
    public int correctResponse;
    public int response;
    public bool timedOut;

    public double responseStartTime;
    public double responseTime;
}
}
