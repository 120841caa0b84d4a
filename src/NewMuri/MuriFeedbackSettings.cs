using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace NewMuri
{
    /// <summary>
    /// Which icons a Muri feedback view shows (none, thumbs or faces).
    /// </summary>
    public enum MuriFeedbackEmoji
    {
        None = 0,
        ThumbsUpDown,
        HappySadFace
    }

    /// <summary>
    /// Per-stage feedback choice: whether a trial's feedback shows after a correct answer, after a
    /// wrong one, and with which icons.
    /// </summary>
    [PropertyChoiceTitle("Muri Feedback Settings", "MuriFeedbackSettings")]
    [BoolDisplay("ShowCorrectFeedback", "Show Correct Feedback", true)]
    [BoolDisplay("ShowIncorrectFeedback", "Show Incorrect Feedback", true)]
    [EnumDropdownDisplay("Emoji", "Emoji", (int)MuriFeedbackEmoji.ThumbsUpDown, "GetEmojiTypes")]
    public class MuriFeedbackSettings : CommonPropertyGroup
    {
        [DisplayInputField("ShowCorrectFeedback")]
        public bool ShowCorrectFeedback { get; set; }

        [DisplayInputField("ShowIncorrectFeedback")]
        public bool ShowIncorrectFeedback { get; set; }

        [DisplayInputField("Emoji")]
        public MuriFeedbackEmoji Emoji { get; set; }

        /// <summary>
        /// A timed-out trial counts as not correct.
        /// </summary>
        public bool ShouldShowFeedback(bool isCorrect)
        {
            return isCorrect ? ShowCorrectFeedback : ShowIncorrectFeedback;
        }

        // Looked up by name from the Emoji dropdown.
        public static List<ValueNamePair> GetEmojiTypes()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)MuriFeedbackEmoji.None, "None"),
                new ValueNamePair((int)MuriFeedbackEmoji.ThumbsUpDown, "Thumbs Up / Down"),
                new ValueNamePair((int)MuriFeedbackEmoji.HappySadFace, "Happy / Sad Face")
            };
        }
    }
}
