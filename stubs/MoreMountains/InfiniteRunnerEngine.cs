// Stands in for the runner engine's own GUI, sound, map, score and camera classes (MoreMountains.InfiniteRunnerEngine).
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.InfiniteRunnerEngine
{
    /// <summary>The runner's HUD. Nothing is drawn; the fader image is shown or hidden.</summary>
    public class GUIManager : MMSingleton<GUIManager>
    {
        public Image Fader;

        public virtual void Initialize() { RefreshPoints(); InitializeLives(); }
        public virtual void RefreshPoints() { }
        public virtual void InitializeLives() { }

        /// <summary>
        /// duration is ignored here and the fader is shown or hidden at once, whereas the engine's
        /// GUIManager fades it over that time.
        /// </summary>
        public virtual void FaderOn(bool state, float duration)
        {
            if (Fader != null)
                Fader.gameObject.SetActive(state);
        }
    }

    /// <summary>Plays the background music and one-shot sounds.</summary>
    public class SoundManager : MMPersistentSingleton<SoundManager>
    {
        public float MusicVolume = 0.3f;
        public float SfxVolume = 1f;
        protected AudioSource _backgroundMusic;

        public virtual AudioSource GetBackgroundMusic() => _backgroundMusic;

        public virtual void PlayBackgroundMusic(AudioSource musicAudioSource)
        {
            if (_backgroundMusic != null)
                _backgroundMusic.Stop();
            _backgroundMusic = musicAudioSource;
            _backgroundMusic.volume = MusicVolume;
            _backgroundMusic.loop = true;
            _backgroundMusic.Play();
        }

        public virtual AudioSource PlaySound(AudioClip sfx, Vector3 location, bool loop = false)
        {
            var host = new GameObject("TempAudio");
            host.transform.position = location;
            var audioSource = host.AddComponent<AudioSource>();
            audioSource.clip = sfx;
            audioSource.volume = SfxVolume;
            audioSource.loop = loop;
            audioSource.Play();
            if (!loop)
                Destroy(host, sfx.length);
            return audioSource;
        }
    }

    /// <summary>The level map: a marker over the selected level and its name.</summary>
    public class Map : MMSingleton<Map>
    {
        public GameObject ActiveLevelParticleEmitter;
        public Text LevelNameText;

        public virtual void GoToLevel(string levelName)
        {
            MMSceneLoadingManager.LoadScene(levelName);
        }
    }

    public static class SingleHighScoreManager
    {
        const string HighScoreKey = "HighScore";

        public static void ResetHighScore()
        {
            PlayerPrefs.SetFloat(HighScoreKey, 0f);
        }
    }

    public class CameraBehavior : MonoBehaviour
    {
    }
}
