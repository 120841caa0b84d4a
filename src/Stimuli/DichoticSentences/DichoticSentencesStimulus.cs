/*
 * A configurable stimulus made of two sentence tracks and a language choice. It builds a
 * DichoticSentencesRenderer for playback and checks that the archive for the chosen language has
 * been downloaded.
 */
using RALNOFEN.Parameters;

namespace Stimuli.DichoticSentences
{
    [PropertyChoiceTitle("Dichotic Sentences", "DichoticSentences")]
    public class DichoticSentencesStimulus : StimulusBase, IDichoticLanguageUser
    {
        [AppendSelection(typeof(DichoticTrack))]
        [PropertyGroupTitle("Track A", "")]
        public IDichoticTrack TrackAProperties { get; set; }
        
        [AppendSelection(typeof(DichoticTrack))]
        [PropertyGroupTitle("Track B", "")]
        public IDichoticTrack TrackBProperties { get; set; }

        [AppendSelection(typeof(DichoticLanguageSelector))]
        [PropertyGroupTitle("Language", "")]
        public IDichoticLanguageSelection SelectedLanguage { get; set; }

        public override SoundBase ConstructSound()
        {
            return new DichoticSentencesRenderer(this);
        }

        public override bool GetHasRequiredModules()
        {
            // Steps through every language below MAX. Only the selected language passes
            // GetUsesLanguage, so the check fails only when that language's archive has no folder.
            for (var language = SentenceLanguage.English; language < SentenceLanguage.MAX; language++)
            {
                if (GetUsesLanguage(language) && !DichoticSentencesLibrary.Instance.GetDichoticSentencesAvailable(language))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool HasLevelRegulation()
        {
            // True if the base reports level regulation or both tracks do; regulation on one track
            // alone is not enough.
            return base.HasLevelRegulation() || (TrackAProperties.HasLevelRegulation() && TrackBProperties.HasLevelRegulation());
        }

        public bool GetUsesLanguage(SentenceLanguage language)
        {
            return SelectedLanguage.LanguageSelected() == language;
        }
    }
}
