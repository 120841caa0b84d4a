using RALNOFEN.Parameters;
using Downloadable;

namespace Stimuli
{
    /// <summary>
    /// Defines a Label for the Downloadable questions file to show up under in the Propeties Panel and the URL and default values for this type
    /// </summary>
    [PropertyChoiceTitle("Questions Json File", nameof(DownloadableQuestionsJsonFile))]
    [PropertyChoiceInfo("Questions Json File")]
    [StringFieldDisplay("URL", "URL", "https://files.example/PART/Images/kbquestions.json")]
    public class DownloadableQuestionsJsonFile : DownloadableJsonFile
    {
    }
}
