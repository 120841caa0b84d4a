using TaskPattern;

namespace RecollectSpan
{
    /// <summary>
    /// The result of a span game run: the items collected and the highest span reached, which the
    /// progression's feedback shows.
    /// </summary>
    public class RecollectSpanTaskOutput : ITaskOutput
    {
        public int ItemsCollected { get; set; }

        public int HighestDifficulty { get; set; }
    }
}
