/*
 * Settings for an ACT word-pair training stage that plays pairs in the order named by
 * WordPairOrder. The gap between words and the gap between pairs are in milliseconds, defaulting
 * to 1000 and 2000. PopulateModuleTypes adds ModuleType.ACT, and GetWordPairOrders fills the order
 * dropdown from ACTLibrary's names.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word Pair Training")]
    [StringFieldDisplay(nameof(TitleText), "Title Text", "Word Pairs")]
    [StringFieldDisplay(nameof(PlaybackText), "Playback Text", "Listen to Word Pairs")]
    [IntFieldDisplay(nameof(TimeBetweenWordsMS), "Time Between Words", 1000, units: "ms")]
    [IntFieldDisplay(nameof(TimeBetweenPairsMS), "Time Between Pairs", 2000, units: "ms")]
    [StringDropdownDisplay(nameof(WordPairOrder), "Word Pair Order", getOptionsMethodName: nameof(GetWordPairOrders))]
    [PropertyChoiceTitle("ACT: Word Pair Training", "ACTWordPairTraining")]
    [PropertyChoiceInfo("Train word pairs in a specific order.")]
    public class WordListWordPairStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(TitleText))]
        public string TitleText { get; set; }

        [DisplayInputField(nameof(PlaybackText))]
        public string PlaybackText { get; set; }

        [DisplayInputField(nameof(TimeBetweenWordsMS))]
        public int TimeBetweenWordsMS { get; set; }

        [DisplayInputField(nameof(TimeBetweenPairsMS))]
        public int TimeBetweenPairsMS { get; set; }

        [DisplayInputField(nameof(WordPairOrder))]
        public string WordPairOrder { get; set; }

        public override string DisplayStageTypeText => "ACT Word Pair Training";
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            moduleTypes.Add(ModuleType.ACT);
        }
        /// <summary>
        /// Pulls the order names from ACTLibrary each time the dropdown asks for them.
        /// </summary>
        public static List<string> GetWordPairOrders()
            => ACTLibrary.Instance.GetWordPairOrderNames().ToList();
    }
}
