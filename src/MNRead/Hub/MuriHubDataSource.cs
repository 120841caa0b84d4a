using TaskPattern;

namespace NewMuriHub
{
    /// <summary>
    /// Base of the data sources of tasks a hub can run; the task's own source builds its datasets.
    /// </summary>
    public class MuriHubDataSource : ITaskDataSource
    {
    }
}
