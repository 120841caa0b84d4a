/*
 * Drives the in-game pause controls. The pause and play buttons each play a click, then toggle
 * game pause, the menu panel and whether the pause button can be pressed. The menu button only
 * raises MenuButtonPressed for whoever subscribes. The sound asset is fetched in Awake and the
 * button listeners are added in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorbeDex.Garrerix.Audio;

namespace DorbeDex.Garrerix.UI
{
    public class PauseMenu : MonoBehaviour
    {
        [SerializeField] protected AudioClip pauseSoundClip;
        [SerializeField] protected AudioClip resumeSoundClip;
        [SerializeField] protected Button pauseButton;
        [SerializeField] protected GameObject pauseMenu;
        [SerializeField] protected Button menuButton;
        [SerializeField] protected Button playButton;

        private LevelSoundAsset soundAsset;

        /// <summary>
        /// Raised with no arguments. The ?. call skips it when nothing is subscribed.
        /// </summary>
        public event Action MenuButtonPressed;

        #region Unity LifeCycle Functions
        public void Awake()
        {
            soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();
        }
        private void Start()
        {
            pauseButton.onClick.AddListener( () => Pause() );
            menuButton.onClick.AddListener( () => OpenMenu());
            playButton.onClick.AddListener( () => ResumeGame());
        }
        #endregion
        #region CallBack Functions
        /// <summary>
        /// Pauses the game and makes the pause button unclickable
        /// </summary>
        private void Pause()
        {
            PlayMenuClickSound();
            SetPaused(true);
        }
        /// <summary>
        /// Keeps the game pause, the panel and the pause button in step: the panel shows exactly
        /// while paused.
        /// </summary>
        private void SetPaused(bool paused)
        {
            if( paused ) { GameModeManager.Pause(); } 
            else { GameModeManager.Unpause(); }
            // The pause button is off while paused, so Pause can't run twice before ResumeGame.
            pauseButton.interactable = !paused;
            pauseMenu.SetActive(paused);
        }
        private void OpenMenu()
        {
            MenuButtonPressed?.Invoke();
        }
        /// <summary>
        /// Hides the paused menu and resumes the game
        /// </summary>
        private void ResumeGame()
        {
            PlayMenuClickSound();
            SetPaused(false);
        }
        #endregion

        /// <summary>
        /// Needs Player.instance to exist, since the click plays at the player's position.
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
