/*
 * Shows a level-change banner. Display sets its colour, text and sound by mode, then a coroutine
 * hides it either after 2 real-time seconds or once OK is pressed, and can pause the game
 * meanwhile. Real-time waits keep counting while the game is paused. displayCount makes sure only
 * the newest call hides the banner.
 */
using System.Collections;
using DorbeDex.Garrerix.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.Garrerix.UI
{
    public class LevelBox : MonoBehaviour
    {
        [SerializeField] private Image bgImage;
        [SerializeField] private Text levelText;
        [SerializeField] private Text rememberText;
        [SerializeField] private Button okButton;
        [SerializeField] private Color bgColor = Color.white;
        [SerializeField] private Color bgColorWithOkButton = Color.white;
        private bool okButtonPressed;
        private int displayCount;
        private LevelSoundAsset soundAsset;

        public enum DisplayMode {LevelUp, LevelDown, Neutral}

        public void Awake()
        {
            // The sound asset is fetched once, so a SoundAssetProvider must already be in the
            // scene when this awakes.
            soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();
            //Makes the ok button do the specified functions on click
            okButton.onClick.AddListener( () => 
            {
                PlayMenuClickSound();
                okButtonPressed = true;
            });

        }
        /// <summary>
        /// pause decides whether the game is paused while the banner shows. showOkButton decides
        /// whether the banner waits for OK instead of the timer, and it only takes effect together
        /// with pause.
        /// </summary>
        public void Display(DisplayMode displayMode, int level, bool pause, bool showOkButton)
        {
            // Cleared before the coroutine waits on it, so a press from an earlier banner can't
            // end this one at once.
            okButtonPressed = false;
            gameObject.SetActive(true);
            // Stops the progress indicator's red flashing whenever a banner appears.
            ProgressIndicator.ShowRedIndicator(false);
            bgImage.color = (showOkButton) ? bgColorWithOkButton : bgColor;
            rememberText.text = string.Format("Remember: {0}", level); 
            switch(displayMode)
            {
            case DisplayMode.LevelUp:
                SoundEffectsSystem.PlayUnscaled(soundAsset.levelUp, transform.position, volume: soundAsset.levelUpVolume);
                levelText.color = Color.green;
                levelText.text = "Level Up!";
                break;
            case DisplayMode.LevelDown:
                SoundEffectsSystem.PlayUnscaled(soundAsset.levelDown, transform.position, volume: soundAsset.levelDownVolume);
                // LevelDown also plays the AudioSource on this object, on top of the sound effect.
                GetComponent<AudioSource>().Play();
                levelText.color = Color.red;
                levelText.text = "Level Down!";
                break;
            case DisplayMode.Neutral:
                SoundEffectsSystem.PlayUnscaled(soundAsset.levelUp, transform.position, volume: soundAsset.levelUpVolume);
                levelText.color = Color.white;
                levelText.text = string.Format("Level {0}", level);
                break;
            }
            // Every call starts its own coroutine, and only the one from the latest call hides the
            // banner when its wait ends.
            displayCount++;
            StartCoroutine(HideAfterDelay(pause, showOkButton));
        }
        /// <summary>
        /// Non-paused banners ignore showOkButton and always hide after the timer.
        /// </summary>
        private IEnumerator HideAfterDelay(bool pause, bool showOkButton)
        {
            // StartCoroutine runs this body up to the first yield during Display, so the id is the
            // count from the call that started it.
            int displayId = displayCount;
            if( pause )
            {
                GameModeManager.Pause();

                if(showOkButton)
                {
                    okButton.gameObject.SetActive(true);
                    yield return new WaitUntil(() => okButtonPressed);
                    okButton.gameObject.SetActive(false);
                }
                else
                {
                    okButton.gameObject.SetActive(false);
                    // WaitForSecondsRealtime ignores Time.timeScale, so this wait ends even if
                    // pausing slows time.
                    yield return new WaitForSecondsRealtime(2f);
                }
                
                GameModeManager.Unpause();
            }
            else
            {
                okButton.gameObject.SetActive(false);
                yield return new WaitForSecondsRealtime(2f);
            }
            // For example, with Display calls at 0 s and 1 s and no pause, the first coroutine
            // ends at 2 s with id 1 against count 2 and leaves the banner up. The second hides it
            // at 3 s.
            if (displayId == displayCount)
                gameObject.SetActive(false);
        }

        /// <summary>
        /// Plays the click at the player's position with a random pitch and volume, so
        /// Player.instance must exist.
        /// </summary>
        private void PlayMenuClickSound()
        {
            SoundEffectsSystem.PlayUnscaled(
                soundAsset.menuMouseClick,
                Player.instance.transform.position,
                soundAsset.GetRandomPitchChange(),
                soundAsset.GetRandomMenuClickVolume());
        }
    }
}
