/*
 * Points HRTF lookups at one built-in archive held in a static field, so every instance reports
 * the same folder path and exposes the same archive object.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Downloadable;
using TaskPattern;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Default HRTF")]
    [PropertyChoiceInfo("Use the built-in default HRTF")]
    public class DefaultHRTFSource : CommonPropertyGroup, IHRTFSource
    {
        private static readonly DownloadableArchive _staticArchive = new DownloadableArchive()
        {
            URL = "https://gamefiles.example/PART/Images/impulse2.zip",
            DisplayName = "HRTF Data"
        };
        public string HRTFPath => _staticArchive.FolderPath;

        public DownloadableArchive Archive => _staticArchive;
    }
}
