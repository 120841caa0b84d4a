/*
 * Copies an AudioSource's play-on-awake, loop and volume settings into a serializable data object
 * derived from CoreComponentData. The source passed in must not be null.
 */
using System;
using CoreTutorial;
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle {

    [Serializable]
    public class AudioSourceData : CoreComponentData {
        public bool playOnAwake;
        public bool loop;
        public float volume;
        public float delay;
        public AudioSourceData(AudioSource audioSource) {
            playOnAwake = audioSource.playOnAwake;
            loop = audioSource.loop;
            volume = audioSource.volume;
        }
    }

}
