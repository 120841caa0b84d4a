using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// Remedial practice; it never fails itself.
    /// </summary>
    public class DmccStroopRemedialTask : DmccStroopPracticeTask, IRemedialTask
    {
        protected override bool FailedPractice()
        {
            return false;
        }
    }
}
