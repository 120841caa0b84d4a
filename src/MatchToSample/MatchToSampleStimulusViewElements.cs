/*
 * Scene references for the stimulus view: the mixer for volume, the audio source for playback, and
 * the stimulus elements.
 */
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.Audio;


namespace MatchToSample {
    public class MatchToSampleStimulusViewElements : CoreStimulusViewElements {
        public AudioMixer audioMixer;
        public MatchToSampleStimulusItemViewElements stim;
        public AudioSource audioSource;

        /// <summary>
        /// Container stays hidden until DoPresent.
        /// </summary>
        private void Awake() {
            container.gameObject.SetActive(false);
        }
    }
}
