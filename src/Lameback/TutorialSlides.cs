/*
 * Runs the n-back tutorial's slide sequence and fills the slides' texts. TutorialSlideController
 * keeps an array of slide objects and an index into it. The constructor hides every slide, Begin
 * shows the start slide, and each Next hides the shown slide and shows the one after it. Once the
 * index passes the end, the finish callback runs a single time. The two MonoBehaviours copy the
 * strings they are given into their serialized UI fields, and the panel also passes sprites and
 * highlight flags on to its image panel. LameBackTextConfiguration is a ScriptableObject holding
 * the default texts for the slides and the end-of-round messages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lameback
{
    /// <summary>
    /// Pages through a run of tutorial slides, one shown at a time from firstSlide on; past the
    /// last, the slides hide and onFinished runs.
    /// </summary>
    public class TutorialSlideController
    {
        private readonly GameObject[] slides;
        private readonly int firstSlide;
        private Action onFinished;
        /// <summary>
        /// -1 means no slide has been shown yet; a value at or past slides.Length means the run is
        /// over.
        /// </summary>
        private int current = -1;

        /// <summary>
        /// Every slide is hidden here, so nothing shows until Begin; slides must not be null or
        /// contain null entries, or this loop throws.
        /// </summary>
        public TutorialSlideController(GameObject[] slides, int firstSlide, Action onFinished)
        {
            this.slides = slides;
            this.firstSlide = firstSlide;
            this.onFinished = onFinished;
            foreach (GameObject slide in slides)
            {
                slide.SetActive(false);
            }
        }

        /// <summary>
        /// False before Begin because current is -1; with 4 slides it turns true when Next moves
        /// current to 4.
        /// </summary>
        public bool Finished => current >= slides.Length;

        /// <summary>Shows the first slide; done (when given) runs once the last is passed.</summary>
        public void Begin(Action done = null)
        {
            // Without done, the callback stays as it is; if it has already run it was cleared, so
            // a second Begin ends without calling anything.
            if (done != null) onFinished = done;
            // firstSlide must not be negative; if it is at or past slides.Length, Begin finishes
            // at once and runs the callback.
            Show(firstSlide);
        }

        public void Next()
        {
            // With slides A, B and C and firstSlide 1, Begin shows B, Next shows C, and the next
            // Next sets current to 3 and runs the callback; later calls show nothing.
            Show(current + 1);
        }

        private void Show(int index)
        {
            // This guard skips the hide both before the first slide (current is -1) and after the
            // run has passed the end.
            if (current >= 0 && current < slides.Length) slides[current].SetActive(false);
            current = index;
            if (current < slides.Length)
            {
                slides[current].SetActive(true);
                return;
            }
            // The callback is cleared before it is invoked, so it runs at most once, even if it
            // calls Next or Begin again.
            var finished = onFinished;
            onFinished = null;
            finished?.Invoke();
        }
    }

    /// <summary>The tutorial's infographic: how the game's screen tells the level.</summary>
    public class TutorialSlideInfoGraphicText : MonoBehaviour
    {
        [SerializeField] private Text instructions;
        [SerializeField] private Text nLevelTooltipTop;
        [SerializeField] private Text status;
        [SerializeField] private Text nLevelTooltipLeft;
        [SerializeField] private Text currentNBack;

        /// <summary>
        /// Each string goes to its Text field as given; every field must be linked in the
        /// inspector, or the assignment throws.
        /// </summary>
        public void InitializeLocalizedText(string instructionsText, string nLevelTooltipTopText, string statusText,
            string nLevelTooltipLeftText, string currentNBackText)
        {
            instructions.text = instructionsText;
            nLevelTooltipTop.text = nLevelTooltipTopText;
            status.text = statusText;
            nLevelTooltipLeft.text = nLevelTooltipLeftText;
            currentNBack.text = currentNBackText;
        }
    }

    /// <summary>A tutorial slide of a title, two lines of text and a row of pictures.</summary>
    public class TutorialSlideTextAndImagePanel : MonoBehaviour
    {
        [SerializeField] private Text title;
        [SerializeField] private Text info1;
        [SerializeField] private Text info2;
        [SerializeField] private TutorialSlideImagePanel imagePanel;

        /// <summary>
        /// The texts are set first, then the sprites are handed to the image panel before the
        /// highlight flags.
        /// </summary>
        public void Initialize(Sprite[] sprites, bool[] highlighted, string titleText, string info1Text, string info2Text)
        {
            title.text = titleText;
            info1.text = info1Text;
            info2.text = info2Text;
            imagePanel.LoadSprites(sprites);
            imagePanel.SetHighlightBackgroundState(highlighted);
        }
    }

    /// <summary>
    /// The n-back's texts. Continue texts take {R} (seconds until the next round) and {A} (the
    /// level); the tutorial formats take the n level ({0}) and the slide's text ({1}).
    /// </summary>
    public class LameBackTextConfiguration : ScriptableObject
    {
        /// <summary>
        /// These initializers are only defaults; the values saved in a created asset replace them.
        /// </summary>
        public string NBackLevelOneNameText = "1-Back";
        public string NBackLevelOneTitleText = "Remember the order";
        public string NBackVisualLevelOneInfoText1 = "Pictures show one at a time.";
        public string NBackVisualLevelOneInfoText2 = "Keep the last ones in mind as they go by.";
        public string NBackAudioLevelOneInfoText1 = "Tones play one at a time.";
        public string NBackAudioLetterLevelOneInfoText1 = "Letters are spoken one at a time.";
        public string NBackAudioLevelOneInfoText2 = "Keep the last ones in mind as they go by.";

        public string NBackTutorialInfographicInstructionsText = "Press MATCH when an item is the same as the one N items before it.";
        public string NBackTutorialInfographicNLevelTooltipTopText = "N is how far back to look.";
        public string NBackTutorialInfographicStatusText = "Do well and N goes up.";
        public string NBackTutorialInfographicNLevelTooltipLeftText = "Your N for this round.";
        public string NBackTutorialInfographicCurrentNBackText = "Current N";
        public string NBackLevelOneSlideTwoText = "HowToPlay";

        public string NBackVisualTutorialText = "{0}-back: press MATCH when the picture is the same as {1}.";
        public string NBackAudioTutorialText = "{0}-back: press MATCH when the sound is the same as {1}.";
        public string NBackLevelOneSlideThreeNameText = "1-BackMatch";
        public string NBackLevelOneSlideThreeTitleText = "1-Back";
        public string NBackLevelOneSlideThreeInfoText1 = "the one just before it";
        public string NBackLevelTwoNameText = "2-BackMatch";
        public string NBackLevelTwoTitleText = "2-Back";
        public string NBackLevelTwoInfoText1 = "the one two before it";
        public string NBackLevelThreeNameText = "3-BackMatch";
        public string NBackLevelThreeTitleText = "3-Back";
        public string NBackLevelThreeInfoText1 = "the one three before it";
        public string NBackLevelThreeInfoText2 = "The items in between don't count.";

        public string NBackFinishedText = "Round over. Your level is now {A}. The next round starts in {R} seconds.";
        public string NBackFinishedFirstRunText = "Your first round is over. Your level is {A}. The next round starts in {R} seconds.";
        public string NBackFinishedTutorialText = "Practice over. The game starts at level {A} in {R} seconds.";
        /// <summary>
        /// The default and no-score variants have no {A}, so they read correctly when no level is
        /// shown.
        /// </summary>
        public string NBackFinishedDefaultText = "Round over. The next round starts in {R} seconds.";
        public string NBackFinishedSessionText = "All done! You reached level {A}.";
        public string NBackFinishedSessionTextNoScore = "All done! Thank you.";
    }
}
