/*
 * Lets a task take HRTF data from a user-supplied archive; HRTFPath is simply the folder path of
 * that per-instance archive.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Downloadable;
using TaskPattern;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Custom HRTF")]
    [PropertyChoiceInfo("Use a custom HRTF archive. All wav files must be supplied for angles used.")]
    public class CustomHRTFSource : CommonPropertyGroup, IHRTFSource
    {
        [DisplayPropertyGroupInline("CustomHRTF", "Custom HRTF")]
        public DownloadableArchive CustomHRTF { get; set; }

        public string HRTFPath => CustomHRTF.FolderPath;
    }
}
