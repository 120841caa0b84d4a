using JALVOTIA.Core;
using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// One trial: the stimulus and the two choices run as the sequences of its trial sequence
/// controller. TrialNumber counts the trials the task has configured.
/// </summary>
public class MuriStarterTaskTrial : CoreTaskTrial {
    public int TrialNumber { get; set; }
}
}
