using UnityEngine;

namespace DorbeDex.Garrerix.Audio
{
    /// <summary>
    /// Plays one-off sounds at a place, each on its own short-lived audio source. Play follows the
    /// game's time scale (its pitch, and nothing while time stands still); PlayUnscaled plays at
    /// its own pitch whatever the time scale, as menus do.
    /// </summary>
    public static class SoundEffectsSystem
    {
        public static void Play(AudioClip clip, Vector3 position = default, float pitch = 1f, float volume = 1f, float delay = 0f)
        {
            PlayAt(clip, position, pitch * Time.timeScale, volume, delay, false);
        }

        public static void PlayUnscaled(AudioClip clip, Vector3 position = default, float pitch = 1f, float volume = 1f, float delay = 0f)
        {
            PlayAt(clip, position, pitch, volume, delay, true);
        }

        private static void PlayAt(AudioClip clip, Vector3 position, float pitch, float volume, float delay, bool unscaled)
        {
            if (clip == null || pitch <= 0f) return;
            var holder = new GameObject("SoundEffect " + clip.name);
            holder.transform.position = position;
            AudioSource source = holder.AddComponent<AudioSource>();
            source.clip = clip;
            source.pitch = pitch;
            source.volume = volume;
            source.ignoreListenerPause = unscaled;
            source.PlayDelayed(delay);
            Object.Destroy(holder, delay + clip.length / pitch);
        }
    }
}
