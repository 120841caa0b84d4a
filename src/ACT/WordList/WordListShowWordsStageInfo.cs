/*
 * Settings for a stage that shows the word list one word at a time. Each word has a show time and
 * a blank time in milliseconds, defaulting to 2000 and 1000. WordOrder holds a serialized
 * WordOrderType name from WordListPicker, and Words holds the editor's ShowWordsWordElement
 * entries, one word each.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word List Show Words")]
    [StringDropdownDisplay(nameof(WordOrder), "Word Order", getOptionsMethodName: nameof(GetWordOrderStrings))]
    [IntFieldDisplay(nameof(WordShowTime), "Word Show Time", 2000, 0, int.MaxValue, "ms")]
    [IntFieldDisplay(nameof(WordBlankTime), "Word Blank Time", 1000, 0, int.MaxValue, "ms")]
    [BoolDisplay(nameof(AutoProgress), "Auto Progress")]
    [PropertyChoiceTitle("ACT: Word List Show Words", "WordListShowWords")]
    [PropertyChoiceInfo("Show the word list to the user, one word at a time.")]
    public class WordListShowWordsStageInfo : WordListBaseStageInfo
    {
        [DisplayInputField(nameof(WordOrder))]
        public string WordOrder { get; set; }

        [DisplayInputField(nameof(WordShowTime))]
        public int WordShowTime { get; set; }

        [DisplayInputField(nameof(WordBlankTime))]
        public int WordBlankTime { get; set; }
        [DisplayInputField(nameof(AutoProgress))]
        public bool AutoProgress { get; set; }
        
        [PropertyGroupList("Words", true)]
        [AppendAddition(typeof(ShowWordsWordElement))]
        public List<ShowWordsWordElement> Words { get; set; }

        public override string DisplayStageTypeText => "Word List Show Words";

        /// <summary>
        /// These are WordListPicker's serialized WordOrderType names, matching the values WordOrder
        /// stores.
        /// </summary>
        public static List<string> GetWordOrderStrings()
            => WordListPicker.GetWordOrderList().ToList();
    }

    /// <summary>
    /// A list entry carrying a single word, which also serves as the entry's item title in the
    /// editor.
    /// </summary>
    [PropertyGroupTitle("Word Element", "")]
    [PropertyChoiceTitle("Word", "")]
    public class ShowWordsWordElement : CommonPropertyGroup
    {
        [PropertyGroupItemTitle(nameof(ItemTitle))]
        public string Word { get; set; }
    }
}
