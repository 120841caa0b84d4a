/*
 * Property group with a language dropdown that defaults to English and offers the two choices from
 * GetSentenceLanguages. The chosen value is returned through
 * IDichoticLanguageSelection.LanguageSelected.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace Stimuli.DichoticSentences
{
    [EnumDropdownDisplay("SentenceLanguage", "Language", (int)SentenceLanguage.English, nameof(GetSentenceLanguages))]
    public class DichoticLanguageSelector : StimulusPropertyGroup, IDichoticLanguageSelection
    {
        /// <summary>
        /// Bound to the "SentenceLanguage" dropdown declared on the class.
        /// </summary>
        [DisplayInputField("SentenceLanguage")] public SentenceLanguage DichoticSentenceLanguage { get; set; }

        public static List<ValueNamePair> GetSentenceLanguages()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int) SentenceLanguage.English, "English"),
                new ValueNamePair((int) SentenceLanguage.Spanish, "Spanish")
            };
        }

        SentenceLanguage IDichoticLanguageSelection.LanguageSelected()
        {
            return DichoticSentenceLanguage;
        }
    }
}
