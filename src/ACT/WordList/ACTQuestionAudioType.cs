/*
 * An ACT audio choice that names a question track; the editor's dropdown lists the names from
 * GetQuestionNames, and AudioStream fetches the named track from ACTLibrary.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    [StringDropdownDisplay(nameof(QuestionName), "Question Name", getOptionsMethodName: nameof(GetQuestionNames))]
    [PropertyChoiceTitle("WAIS-R Question", "WaisRQuestion")]
    public class ACTQuestionAudioType : CommonPropertyGroup, IACTAudioType
    {
        [DisplayInputField(nameof(QuestionName))]
        public string QuestionName { get; set; }

        /// <summary>
        /// The track is looked up again on every read, using the current QuestionName.
        /// </summary>
        public IBGCStream AudioStream => ACTLibrary.Instance.GetQuestionTrack(QuestionName);

        public static List<string> GetQuestionNames()
        {
            return ACTLibrary.Instance.GetQuestionNames().ToList();
        }
    }
}
