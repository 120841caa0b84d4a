/*
 * Settings for an ACT stage that plays a question or story audio clip and then records the spoken
 * answer. The attributes declare the editor fields and their defaults, including 30 s minimum and
 * 60 s maximum recording times. AudioType picks between the question and story audio types, and
 * CountdownType picks between NoCountdown and Countdown. PopulateModuleTypes adds ModuleType.ACT
 * to the collection it is given.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Verbal Question")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Verbal Question")]
    [StringFieldDisplay(nameof(PlaybackText), "Playback Text", "Listen")]
    [StringFieldDisplay(nameof(RecordingText), "Recording Text", "Speak")]
    [StringFieldDisplay(nameof(CompletedText), "Completed Text", "Press Continue")]
    [IntFieldDisplay(nameof(MinimumRecordingTime), "Min Recording Time", 30, units: "s")]
    [IntFieldDisplay(nameof(MaximumRecordingTime), "Max Recording Time", 60, units: "s")]
    [PropertyChoiceTitle("ACT: Verbal Question", "ACTVerbalQuestion")]
    [PropertyChoiceInfo("Play an audio file and then record the response.")]
    public class WordListPlayAudioStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))]
        public string TitleText { get; set; }

        [DisplayInputField(nameof(PlaybackText))]
        public string PlaybackText { get; set; }

        [DisplayInputField(nameof(RecordingText))]
        public string RecordingText { get; set; }

        [DisplayInputField(nameof(CompletedText))]
        public string CompletedText { get; set; }

        /// <summary>
        /// Both recording times are whole seconds, as the attribute units declare.
        /// </summary>
        [DisplayInputField(nameof(MinimumRecordingTime))]
        public int MinimumRecordingTime { get; set; }

        [DisplayInputField(nameof(MaximumRecordingTime))]
        public int MaximumRecordingTime { get; set; }

        /// <summary>
        /// The editor offers only these two audio types, and each one resolves its stream through
        /// ACTLibrary.
        /// </summary>
        [AppendSelection(typeof(ACTQuestionAudioType), typeof(ACTStoryAudioType))]
        public IACTAudioType AudioType { get; set; }

        [AppendSelection(typeof(NoCountdown), typeof(Countdown))]
        public ICountdownType CountdownType { get; set; }

        public override string DisplayStageTypeText => "ACT Verbal Question";
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.ACT);
        }
    }
}
