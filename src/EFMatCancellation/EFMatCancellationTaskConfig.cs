using TaskPattern;

namespace EFMatCancellation
{
    /// <summary>
    /// Settings of the cancellation task. Its enums name the stimulus type of a row, the stimulus
    /// set, the tutorial and the single-phase mode.
    /// </summary>
    public class EFMatCancellationTaskConfig : ITaskConfig
    {
        public enum StimType
        {
            Dogs = 0,
            Cats,
            DogsAndCats,
            Letters,
        }

        public enum StimSetType
        {
        }

        public enum TutorialType
        {
        }

        public enum TaskOnlyType
        {
        }
    }
}
