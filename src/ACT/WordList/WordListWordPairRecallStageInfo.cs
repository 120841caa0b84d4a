/*
 * Settings for an ACT word-pair recall stage that plays a word and then records the spoken answer.
 * The playback silence and record times are in milliseconds, defaulting to 500 and 5000.
 * WordPairOrder names one of the orders ACTLibrary lists. BetweenPairsBehavior picks how the stage
 * moves between pairs: at once, or through a continue button followed by PostContinueWaitTime
 * milliseconds. PopulateModuleTypes adds ModuleType.ACT.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word Pair Recall")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Word Pairs")]
    [StringFieldDisplay(nameof(PlaybackText), "Playback Text", "Listen to the word")]
    [StringFieldDisplay(nameof(RecordingText), "Recording Text", "Say the word")]
    [StringDropdownDisplay(nameof(WordPairOrder), "Word Pair Order", getOptionsMethodName: nameof(GetWordPairOrders))]
    [IntFieldDisplay(nameof(PlaybackSilenceTime), "Playback Silence Time", 500, 0, int.MaxValue, "ms")]
    [IntFieldDisplay(nameof(RecordTime), "Record Time", 5000, 0, int.MaxValue, "ms")]
    [PropertyChoiceTitle("ACT: Word Pair Recall", "ACTWordPairRecall")]
    [PropertyChoiceInfo("Recall word pairs in a specific order.")]
    public class WordListWordPairRecallStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))]
        public string TitleText { get; set; }

        [DisplayInputField(nameof(PlaybackText))]
        public string PlaybackText { get; set; }

        [DisplayInputField(nameof(RecordingText))]
        public string RecordingText { get; set; }

        /// <summary>
        /// Holds an order name as a plain string; GetWordPairOrders fetches the valid names from
        /// ACTLibrary when the dropdown is built.
        /// </summary>
        [DisplayInputField(nameof(WordPairOrder))]
        public string WordPairOrder { get; set; }

        [DisplayInputField(nameof(PlaybackSilenceTime))]
        public int PlaybackSilenceTime { get; set; }

        [DisplayInputField(nameof(RecordTime))]
        public int RecordTime { get; set; }

        /// <summary>
        /// The editor offers only the two behavior classes defined below.
        /// </summary>
        [AppendSelection(typeof(BetweenPairsBehaviorImmediate), typeof(BetweenPairsBehaviorContinueButton))]
        public IBetweenPairsBehavior BetweenPairsBehavior { get; set; }

        public override string DisplayStageTypeText => "ACT Word Pair Recall";
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.ACT);
        }

        public static List<string> GetWordPairOrders()
            => ACTLibrary.Instance.GetWordPairOrderNames().ToList();
    }

    /// <summary>
    /// Has no settings of its own; the type alone marks the immediate choice.
    /// </summary>
    [PropertyChoiceTitle("Immediate", "BetweenPairsBehaviorImmediate")]
    public class BetweenPairsBehaviorImmediate : CommonPropertyGroup, IBetweenPairsBehavior
    {
    }

    /// <summary>
    /// Its wait time defaults to 1000 ms and is limited to 0 through int.MaxValue.
    /// </summary>
    [IntFieldDisplay(nameof(PostContinueWaitTime), "Post Continue Wait Time", 1000, 0, int.MaxValue, "ms")]
    [PropertyChoiceTitle("Continue Button", "BetweenPairsBehaviorContinueButton")]
    public class BetweenPairsBehaviorContinueButton : CommonPropertyGroup, IBetweenPairsBehavior
    {
        [DisplayInputField(nameof(PostContinueWaitTime))]
        public int PostContinueWaitTime { get; set; }
    }
}
