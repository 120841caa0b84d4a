using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.InfiniteRunnerEngine
{
    /// <summary>
    /// Add this class to an object in persistent mode, this sound will keep playing across scenes, only triggering a new sound
    /// if the new scene uses a different music sound.
    /// </summary>
    public class PersistentBackgroundMusic : MMPersistentSingleton<PersistentBackgroundMusic>
    {
        /// the music to play 
        [field: SerializeField] public AudioClip SoundClip { get; private set; }
        private AudioSource _source;

        /// <summary>
        /// On Start, we build our sound
        /// </summary>
        protected virtual void Start()
        {
            // if the sound manager is already playing this clip, we're going to kill this one
            if ((SoundManager.Instance.GetBackgroundMusic() != null) && (SoundManager.Instance.GetBackgroundMusic().clip == SoundClip))
            {
                // When this clip is already playing, this copy is destroyed, so only the object
                // already playing it carries on across scenes.
                Destroy(this.gameObject);
                return;
            }
            
            // Only a different clip reaches this point. It gets a looping 2D source that is handed
            // to the sound manager.
            _source = gameObject.AddComponent<AudioSource>();
            _source.playOnAwake = false;
            _source.spatialBlend = 0.0f;
            _source.rolloffMode = AudioRolloffMode.Logarithmic;
            _source.loop = true;
            _source.clip = SoundClip;
            SoundManager.Instance.PlayBackgroundMusic(_source);
        }
    }
}
