using TaskPattern;

namespace EFMat
{
/// <summary>
/// A task view that the task tells when a trial is about to run and when it has run.
/// </summary>
public interface ITrialLifecycleDelegate
{
    void TrialWillRun(ITaskTrial trial);
    void TrialDidRun(ITaskTrial trial);
}
}
