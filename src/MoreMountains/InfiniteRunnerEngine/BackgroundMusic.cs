using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.InfiniteRunnerEngine
{
    /// <summary>
    /// Add this class to an object in any scene, it'll trigger a new music playing when the level starts, and fade existing music if needed
    /// This version is not persistent and will only last for the current scene
    /// </summary>
    public class BackgroundMusic : MMPersistentHumbleSingleton<BackgroundMusic>
	{
        /// the music to play 
        [field: SerializeField] public AudioClip SoundClip { get; private set; }
        private AudioSource _source;

        /// <summary>
        /// On Start, we build our sound
        /// </summary>
        protected virtual void Start()
        {
            // if the sound manager is already playing this clip, we do nothing
            if ((SoundManager.Instance.GetBackgroundMusic() != null) && (SoundManager.Instance.GetBackgroundMusic().clip == SoundClip))
            {
                // When the manager is already playing this clip, the running track continues
                // without being restarted.
                return;
            }

            // A new AudioSource is added only when the clip differs. It loops, and its
            // spatialBlend of 0 makes it 2D, so position does not affect volume.
            _source = gameObject.AddComponent<AudioSource>();
            _source.playOnAwake = false;
            _source.spatialBlend = 0.0f;
            _source.rolloffMode = AudioRolloffMode.Logarithmic;
            _source.loop = true;
            _source.clip = SoundClip;
            // Playback is handed to the sound manager; nothing here plays the source directly.
            SoundManager.Instance.PlayBackgroundMusic(_source);
        }
    }
}
