/*
 * Shows and hides the end-of-level pop-up and its buttons. Awake registers the singleton, loads
 * the sound asset and wires the menu, retry and next buttons to play a click and then call the
 * matching EndPopUpButtonPresses method; Start hides the screen. Show fills in failure texts when
 * the level was not cleared and hides retry when GameModeManager reports none left. It then shows
 * the next button while hiding the menu and pause buttons. Hide restores the pause button outside
 * study mode.
 */
using System;

using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

using DorbeDex.Garrerix.Audio;
using DorbeDex.UI;

namespace DorbeDex.Garrerix.UI
{
    public class EndPopUp : MonoBehaviour
    {
        [SerializeField]
        private GameObject endPopUpScreen;

        [SerializeField]
        private GameObject pauseButton;

        [FormerlySerializedAs("leftBtn")]
        [SerializeField]
        private GarrerixButton menuBtn;

        [FormerlySerializedAs("midBtn")]
        [SerializeField]
        private GarrerixButton retryBtn;

        [FormerlySerializedAs("rightBtn")]
        [SerializeField]
        private GarrerixButton nextBtn;
        private GarrerixButton rightBtnBehaviour;

        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Text rightBtnText;

        [SerializeField]
        private Text messageContent;

        [SerializeField]
        private Text outOfRetriesText;

        [SerializeField]
        private GameObject highScoreBanner;

        public static EndPopUp instance;

        protected const float SHORT_WAIT_DURATION = 5f;
        protected float progressTime = SHORT_WAIT_DURATION;
        protected float timeLimit = SHORT_WAIT_DURATION;
        protected bool retryDisabled = false;
        /// <summary>
        /// Counts down from SHORT_WAIT_DURATION using the floor of progressTime: progressTime 0
        /// gives 5, and 2.3 gives 3.
        /// </summary>
        protected string TimeRemainingMessage { get { return String.Format("Returning to\nlevel select in {0}...", SHORT_WAIT_DURATION - Math.Floor(progressTime)); } }

        private LevelSoundAsset soundAsset;

        private void Awake()
        {
            instance = this;

            // Requires a SoundAssetProvider in the scene; the asset supplies every button click
            // sound.
            soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();

            menuBtn.onClick.AddListener(() =>
            {
                PlayMenuClickSound();
                EndPopUpButtonPresses.MenuBtnPressed();
            });
            retryBtn.onClick.AddListener(() =>
            {
                PlayMenuClickSound();
                EndPopUpButtonPresses.RetryBtnPressed();
            });
            nextBtn.onClick.AddListener(() =>
            {
                PlayMenuClickSound();
                EndPopUpButtonPresses.NextBtnPressed();
            });
            timeLimit = SHORT_WAIT_DURATION;
            // The out-of-retries label is optional and, when assigned, is always hidden at
            // startup.
            if (outOfRetriesText != null)
            {
                //out of retries text is going to be deprecated
                if (outOfRetriesText.gameObject.activeSelf) outOfRetriesText.gameObject.SetActive(false);
            }
        }

        private void Start()
        {
            endPopUpScreen.SetActive(false);
        }
        private void Update()
        {
        }

        public void DisplayScore()
        {
        }

        private void PlayMenuClickSound()
        {
            // The click plays at the player's position, so Player.instance must exist; pitch and
            // volume are randomized from the sound asset.
            SoundEffectsSystem.PlayUnscaled(soundAsset.menuMouseClick, Player.instance.transform.position, soundAsset.GetRandomPitchChange(), soundAsset.GetRandomMenuClickVolume());
        }

        public void Show(bool levelCleared)
        {
            // On a cleared level the title and message keep their current texts; only a failure
            // writes its texts and raises GameModeEvent.End.
            if (!levelCleared)
            {
                titleText.text = "Great Effort!";
                messageContent.text = "Let's try that again.";
                GameModeObserver.NotifyEvent(GameModeEvent.End);

                endPopUpScreen.SetActive(true);
            }
            if (!GameModeManager.RetryAvailable)
            {
                DisableRetry();
            }


            endPopUpScreen.SetActive(true);
            // Outside the tutorial, resetting progressTime to 0 restarts the countdown shown by
            // TimeRemainingMessage.
            if (!GameModeManager.isTutorial) progressTime = 0;
            SetNextButtonActive(true);
            SetMenuButtonActive(false);
            pauseButton.SetActive(false);
        }

        public void Hide()
        {
            endPopUpScreen.SetActive(false);

            if (!GameModeObserver.StudyMode)
            {
                pauseButton.SetActive(true);
            }
        }

        public void DisableRetry()
        {
            // retryDisabled stays set even if SetRetryButtonActive later shows the button again.
            retryDisabled = true;
            retryBtn.gameObject.SetActive(false);
        }

        public void SetRetryButtonActive(bool active)
        {
            retryBtn.gameObject.SetActive(active);
        }

        public void SetNextButtonActive(bool active)
        {
            nextBtn.gameObject.SetActive(active);
        }

        public void SetMenuButtonActive(bool active)
        {
            menuBtn.gameObject.SetActive(active);
        }
    }
}
