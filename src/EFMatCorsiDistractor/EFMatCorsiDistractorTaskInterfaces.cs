namespace EFMatCorsiDistractor
{
    /// <summary>A task that can wait after a trial until it is resumed.</summary>
    public interface IResumableTask
    {
        void ResumeTask();
    }

    /// <summary>Told when a trial has finished; it resumes the task when it is ready.</summary>
    public interface IPostTrialDelegate
    {
        void TrialDidFinish(IResumableTask task);
    }
}
