using System;
using DorbeDex.Garrerix.NBack;
using UnityEngine;

namespace DorbeDex.Garrerix.Audio
{
    /// <summary>
    /// The sounds of a Garrerix level: menu clicks, n-back feedback, level changes, warps, the
    /// runner's footsteps and jetpack, and the n-back music of each level. Volumes and pitch
    /// changes drawn at random lie between a range's x and y.
    /// </summary>
    [CreateAssetMenu(fileName = "New LevelSoundAsset", menuName = "Game Assets/Recollect/Level Sound Asset", order = 1)]
    public class LevelSoundAsset : ScriptableObject
    {
        public AudioClip menuMouseClick;
        public Vector2 menuClickVolumeRange = new Vector2(0.8f, 1f);
        public Vector2 pitchChangeRange = new Vector2(0.95f, 1.05f);

        public AudioClip nbackCorrectFeedback;
        public Vector2 nbackCorrectFeedbackVolumeRange = new Vector2(0.8f, 1f);
        public AudioClip nbackFailFeedback;
        public Vector2 nbackFailFeedbackVolumeRange = new Vector2(0.8f, 1f);
        public AudioSetHandler gemsAudioSet;

        public AudioClip levelUp;
        public float levelUpVolume = 1f;
        public AudioClip levelDown;
        public float levelDownVolume = 1f;

        public AudioClip warpIn;
        public float warpInVolume = 1f;
        public AudioClip warpOut;
        public float warpOutVolume = 1f;

        public AudioClip laser;
        public Vector2 laserVolumeRange = new Vector2(0.8f, 1f);

        public FootstepSoundCollection[] footsteps;
        public AudioClip[] jetpackClips;
        public Vector2 jetPackVolumeLimits = new Vector2(0.5f, 1f);

        /// <summary>The music of each n-back level: level 1 plays the first clip; higher levels keep the last.</summary>
        public AudioClip[] nbackBgm;

        public float GetRandomPitchChange() => RandomIn(pitchChangeRange);

        public float GetRandomMenuClickVolume() => RandomIn(menuClickVolumeRange);

        public float GetRandomNbackCorrectFeedbackVolume() => RandomIn(nbackCorrectFeedbackVolumeRange);

        public float GetRandomNbackFailFeedbackVolume() => RandomIn(nbackFailFeedbackVolumeRange);

        public float GetRandomLaserVolume() => RandomIn(laserVolumeRange);

        public AudioClip GetRandomJetpackClip() =>
            jetpackClips == null || jetpackClips.Length == 0 ? null : jetpackClips[UnityEngine.Random.Range(0, jetpackClips.Length)];

        public AudioClip GetNBackBgm(int level)
        {
            if (nbackBgm == null || nbackBgm.Length == 0) return null;
            return nbackBgm[Mathf.Clamp(level - 1, 0, nbackBgm.Length - 1)];
        }

        /// <summary>Loads every n-back level's music, so a level change starts its music at once.</summary>
        public void PreloadAllNBackBgm()
        {
            if (nbackBgm == null) return;
            foreach (AudioClip clip in nbackBgm)
            {
                if (clip != null) clip.LoadAudioData();
            }
        }

        private static float RandomIn(Vector2 range) => UnityEngine.Random.Range(range.x, range.y);
    }

    /// <summary>The footsteps on one kind of ground, named by the ground's tag.</summary>
    [Serializable]
    public class FootstepSoundCollection
    {
        public string platformTag;
        public AudioClip[] normal;
        public Vector2 normalVolume = new Vector2(0.8f, 1f);
        public Vector2 landingVolumeRange = new Vector2(0.8f, 1f);
    }
}
