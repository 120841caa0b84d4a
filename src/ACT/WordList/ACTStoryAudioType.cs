/*
 * An ACT audio choice that names a story track; the editor's dropdown lists the names from
 * GetStoryNames, and AudioStream fetches the named track from ACTLibrary.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    [StringDropdownDisplay(nameof(StoryName), "Story Name", getOptionsMethodName: nameof(GetStoryNames))]
    [PropertyChoiceTitle("Logical Memory Story", "LogicalMemoryStory")]
    public class ACTStoryAudioType : CommonPropertyGroup, IACTAudioType
    {
        [DisplayInputField(nameof(StoryName))]
        public string StoryName { get; set; }

        /// <summary>
        /// The track is looked up again on every read, using the current StoryName.
        /// </summary>
        public IBGCStream AudioStream => ACTLibrary.Instance.GetStoryTrack(StoryName);

        public static List<string> GetStoryNames()
        {
            return ACTLibrary.Instance.GetStoryNames().ToList();
        }
    }
}
