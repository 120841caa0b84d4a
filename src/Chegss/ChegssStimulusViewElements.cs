/*
 * Holds the Unity scene references the stimulus view uses: the image container and images, the
 * audio mixer, and separate sources for word and mask audio.
 */
using UnityEngine;
using NewMuri;
using JALVOTIA.Core;
using TaskPattern;
using Algorithm.ValueSource;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Chegss {
    public class ChegssStimulusViewElements : CoreStimulusViewElements {
        public Transform imageContainer;
        public AudioMixer audioMixer;
        public ChegssStimulusItemViewElements stim;
        public AudioSource wordAudioSource;
        public AudioSource maskAudioSource;
        public Image[] images;

        private void Awake() {
            // Starts hidden, so nothing shows before the trial sequence asks for it.
            container.gameObject.SetActive(false);
        }
    }
}
