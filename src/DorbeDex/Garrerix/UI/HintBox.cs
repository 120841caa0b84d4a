/*
 * Shows the difficulty-selection panel with a hint text for the span or N-back mode and reports
 * the chosen difficulty through SelectedDifficulty. DisplaySpan and DisplayNBack pick the text and
 * call Display, which shows the panel, fills the star panels on the three difficulty buttons and
 * chooses between the normal and study button groups. With autoStart, Update runs an unscaled
 * 30-second countdown that selects difficulty 0 when it expires. ButtonPressed, used by the study
 * button and the countdown, stops the countdown and raises the event.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DorbeDex.Garrerix.Audio;
using DorbeDex.Garrerix.Utility;

namespace DorbeDex.Garrerix.UI
{
    public class HintBox : MonoBehaviour
    {
        [SerializeField] protected AudioClip buttonPressClip;
        [SerializeField] protected GameObject bronzeButton;
        [SerializeField] protected GameObject silverButton;
        [SerializeField] protected GameObject goldButton;
        [SerializeField] protected Button startStudyButton;
        [SerializeField] protected Text challengeTitle;
        [SerializeField] protected GameObject normalButtonGroup;
        [SerializeField] protected GameObject studyButtonGroup;
        [SerializeField] protected Text hintText;

        protected string spanHint = "Remember order of plants. Then tap in that order.";
        protected string spanDistractorsHint = "Remember order of plants. Then tap in that order. Now there will be extra plants not part of the pattern.";
        protected string reverseSpanHint = "Collect plants in the order shown (or reverse if the reverse symbol appears). Tap on the plants to collect them.";
        protected string nbackHint = "Collect gems matching those N-items back (N is memory score in upper left), avoid other gems and obstacles.";

        private const float WAIT_DURATION = 30f;
        /// <summary>
        /// A value equal to WAIT_DURATION means no countdown is running; Display with autoStart
        /// sets it to 0 to start one.
        /// </summary>
        private float progressTime = WAIT_DURATION;
        private LevelSoundAsset soundAsset;

        public event Action<DifficultyClass> SelectedDifficulty;


        public void Awake()
        {
            soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();
            startStudyButton.onClick.AddListener(() =>
            {
                PlayMenuClickSound();
                ButtonPressed(0);
            });
        }

        public void DisplaySpan(bool autoStart, bool usingReversals, bool usingDistractors)
        {
            // The reversal text takes priority over the distractor text when both are enabled.
            if (usingReversals)
            {
                hintText.text = reverseSpanHint;
            }
            else if (usingDistractors)
            {
                hintText.text = spanDistractorsHint;
            }
            else
            {
                hintText.text = spanHint;
            }
            Display(autoStart);
        }

        public void DisplayNBack(bool autoStart, int nBackLevel = -1)
        {
            hintText.text = nbackHint;
            Display(autoStart);

            // The title only changes in basic-navigation mode; called without nBackLevel in N-back
            // mode, it reads "Current N-Level: -1".
            if(LevelControl.IsBasicNavOnly)
            {
                if (GameModeManager.GameMode == GameMode.NBack)
                {
                    challengeTitle.text = String.Format("Current N-Level: {0}", nBackLevel); 
                }
                else
                {
                    challengeTitle.text = "";
                }
            }
        }

        private void Display(bool autoStart)
        {
            gameObject.SetActive(true);
            int bronzeStars = 3;
            int silverStars = 2;
            int goldStars = 1;

            // With the fixed counts 3, 2 and 1, the bronze button gets three bronze stars. The
            // silver button gets bronze=2, silver=2, which StarPanel draws as two silver and one
            // empty. The gold button gets one gold and two empty.
            bronzeButton.GetComponentInChildren<StarPanel>().stars = new StarContainer { bronzeStars = Mathf.Max(bronzeStars, silverStars, goldStars), silverStars = 0, goldStars = 0 };
            silverButton.GetComponentInChildren<StarPanel>().stars = new StarContainer { bronzeStars = Mathf.Max(silverStars, goldStars), silverStars = Mathf.Max(silverStars, goldStars), goldStars = 0 };
            goldButton.GetComponentInChildren<StarPanel>().stars = new StarContainer { bronzeStars = goldStars, silverStars = goldStars, goldStars = goldStars };

            silverButton.SetActive(true);
            goldButton.SetActive(true);

            bool basicNavOnly = LevelControl.IsBasicNavOnly;
            normalButtonGroup.SetActive(!basicNavOnly);
            studyButtonGroup.SetActive(basicNavOnly);
            if (autoStart)
            {
                progressTime = 0.0f;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            // Unscaled time keeps the countdown going while Time.timeScale is 0; a countdown cut
            // short by Hide resumes where it stopped when the panel is next active.
            if (progressTime < WAIT_DURATION)
            {
                progressTime += Time.unscaledDeltaTime;
                if (progressTime >= WAIT_DURATION)
                    ButtonPressed(0);
            }
        }


        public void ButtonPressed(int difficulty)
        {
            PlayMenuClickSound();
            // Setting progressTime to WAIT_DURATION stops any pending countdown so it cannot fire
            // a second selection; the int is cast directly to DifficultyClass.
            progressTime = WAIT_DURATION;
            SelectedDifficulty?.Invoke((DifficultyClass)difficulty);
        }

        private void PlayMenuClickSound()
        {
            SoundEffectsSystem.PlayUnscaled(soundAsset.menuMouseClick, Player.instance.transform.position, soundAsset.GetRandomPitchChange(), soundAsset.GetRandomMenuClickVolume());
        }
    }
}
