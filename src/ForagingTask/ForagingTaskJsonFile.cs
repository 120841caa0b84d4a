using Downloadable;
using RALNOFEN.Parameters;

namespace ForagingTask
{
    /// <summary>
    /// The foraging trials as a file the stage downloads (its "TaskDataUrl"); when its URL is set,
    /// the parsed file takes the place of the panel's bundled dataset.
    /// </summary>
    [PropertyChoiceTitle("Foraging Task Json File", nameof(ForagingTaskJsonFile))]
    public class ForagingTaskJsonFile : DownloadableJsonFile
    {
    }
}
