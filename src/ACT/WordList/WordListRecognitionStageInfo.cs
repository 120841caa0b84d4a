/*
 * Settings for a stage that shows words and asks whether each one was in the original set.
 * WordOrder holds a serialized RecognitionWordOrderType name chosen from the options that
 * WordListPicker supplies. Words is the editor's list of entries, each added as either a correct
 * or an incorrect word. The nested subclasses differ only in the constant IsCorrect they report.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Word List Recognition")]
    [StringDropdownDisplay(nameof(WordOrder), "Word Order", getOptionsMethodName: nameof(GetWordOrderStrings))]
    [PropertyChoiceTitle("ACT: Word List Recognition", "WordListRecognition")]
    [PropertyChoiceInfo("Show words to the user and ask if they were in the original set of words.")]
    public class WordListRecognitionStageInfo : WordListBaseStageInfo
    {
        /// <summary>
        /// Stored as the enum's serialized string rather than as the enum itself.
        /// </summary>
        [DisplayInputField(nameof(WordOrder))]
        public string WordOrder { get; set; }

        [PropertyGroupList("Words", true)]
        [AppendAddition(typeof(RecognitionCorrectWordElement), typeof(RecognitionIncorrectWordElement))]
        public List<RecognitionWordElement> Words { get; set; }

        public override string DisplayStageTypeText => "Word List Recognition";

        public static List<string> GetWordOrderStrings()
            => WordListPicker.GetRecognitionWordOrderList().ToList();

        /// <summary>
        /// IsCorrect is fixed by the subclass, so changing whether a word counts as correct means
        /// replacing the entry with the other subclass.
        /// </summary>
        public abstract class RecognitionWordElement : CommonPropertyGroup
        {
            public abstract string Word { get; set; }

            public abstract bool IsCorrect { get; }
        }

        [PropertyGroupTitle("Correct Word Element", "")]
        [PropertyChoiceTitle("Correct Word", "")]
        public class RecognitionCorrectWordElement : RecognitionWordElement
        {
            [PropertyGroupItemTitle(nameof(ItemTitle))]
            public override string Word { get; set; }

            public override bool IsCorrect => true;
        }

        [PropertyGroupTitle("Incorrect Word Element", "")]
        [PropertyChoiceTitle("Incorrect Word", "")]
        public class RecognitionIncorrectWordElement : RecognitionWordElement
        {
            [PropertyGroupItemTitle(nameof(ItemTitle))]
            public override string Word { get; set; }

            public override bool IsCorrect => false;
        }
    }
}
