using UnityEngine;

namespace DorbeDex.Garrerix.Audio
{
    /// <summary>Plays the level's music: in the n-back game, the music of the current n level.</summary>
    public class MusicManager : MonoBehaviour
    {
        [SerializeField] private AudioSource musicSource;

        public void SetNBackLevel(int level)
        {
            AudioClip clip = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset().GetNBackBgm(level);
            if (clip == null || musicSource.clip == clip && musicSource.isPlaying) return;
            musicSource.clip = clip;
            musicSource.loop = true;
            musicSource.Play();
        }
    }
}
