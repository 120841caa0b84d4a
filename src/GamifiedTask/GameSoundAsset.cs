/*
 * Holds default settings for fire-and-forget sound effects. Each call spawns a copy of
 * oneShotAudioPrefab, scales its volume and pitch by small random factors, plays the clip and
 * destroys the copy once the clip's length has passed.
 */
using UnityEngine;
using MoreMountains.Feedbacks;

namespace GamifiedTask
{
    public class GameSoundAsset : ScriptableObject
    {

        [SerializeField]
        public float defaultVolumeVariance = 0.05f;

        [SerializeField]
        public float defaultPitchVariance = 0.02f;
        
        [SerializeField]
        public AudioSource oneShotAudioPrefab;

        public void PlayOneShotAudio(AudioClip clip, float volume) {
            PlayOneShotAudio(clip, volume, defaultPitchVariance, defaultVolumeVariance);
        }

        public void PlayOneShotAudio(AudioClip clip, float volume, float pitchVariance, float volumeVariance) {
            if (clip == null) {
                // A null clip plays nothing and creates no object.
                return;
            }

            AudioSource audioSource = GameObject.Instantiate(oneShotAudioPrefab);
            audioSource.clip = clip;
            // Volume is multiplied by a factor in [1 - v, 1 + v]; for example, a volume of 0.8
            // with the default 0.05 lands between 0.76 and 0.84. Pitch is varied around the
            // prefab's own pitch in the same way.
            audioSource.volume = volume * Random.Range(1f - volumeVariance, 1f + volumeVariance);
            audioSource.pitch = audioSource.pitch * Random.Range(1f - pitchVariance, 1f + pitchVariance);
            audioSource.Play();
            Destroy(audioSource.gameObject, clip.length);
        }
        
    }
}
