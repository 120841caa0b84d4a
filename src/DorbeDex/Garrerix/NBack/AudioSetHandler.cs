/*
 * Asset that pairs a list of audio clips with an NBackGameManager.AudioSet value and a volume the
 * Inspector limits to 0–1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Garrerix.NBack {
    [CreateAssetMenu(fileName = "New AudioSetHandler", menuName = "Game Assets/Recollect/Audio Set Handler", order = 1)]
    public class AudioSetHandler : ScriptableObject {
        [SerializeField] private List<AudioClip> _audioClips;
        /// <summary>
        /// Hands out the stored list itself, not a copy.
        /// </summary>
        public List<AudioClip> audioClips => _audioClips;
        [SerializeField] private NBackGameManager.AudioSet audioSet;
        public NBackGameManager.AudioSet AudioSet => audioSet;
        [SerializeField, Range(0f, 1f)] private float volume;
        public float Volume => volume;
    }
}
