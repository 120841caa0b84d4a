using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// Remedial practice, run only after a failed practice; it never fails itself.
/// </summary>
public class MuriStarterRemedialTask : MuriStarterPracticeTask, IRemedialTask {
    protected override bool FailedPractice() {
        return false;
    }
}
}
