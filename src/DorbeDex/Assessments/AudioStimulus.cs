/*
 * Sets up the sprite and the clip of a stimulus. PresentWith puts them on a presenter and starts
 * playback, and CombineWithAudioVisualStim hands the same two assets to an audio-visual stimulus.
 */
using System;
using UnityEngine;

namespace DorbeDex.Assessments {
    /// <summary>
    /// A sound, with the picture that stands for it while it plays.
    /// </summary>
    [Serializable]
    public class AudioStimulus : Stimulus {
        [SerializeField] private AudioClip audioClip;
        [SerializeField] private Sprite sprite;

        public AudioStimulus() : base(0) {
        }

        public AudioStimulus(AudioClip audioClip, Sprite sprite, int enumValue = 0) : base(enumValue) {
            this.audioClip = audioClip;
            this.sprite = sprite;
        }

        /// <summary>
        /// When no clip is set, the name falls back to the base name, so a picture-only stimulus
        /// still has one.
        /// </summary>
        public override string Name => audioClip != null ? audioClip.name : base.Name;

        public override void PresentWith(IStimulusPresenter stimulusDisplay) {
            stimulusDisplay.sprite = this.sprite;
            // The clip is assigned even when it is null, which clears what the source held before;
            // only a non-null clip is played.
            stimulusDisplay.audioSource.clip = audioClip;
            if (audioClip != null) {
                stimulusDisplay.audioSource.Play();
            }
        }

        public override void CombineWithAudioVisualStim(AudioVisualStimulus avStim) {
            avStim.IntegrateSprite(this.sprite);
            avStim.IntegrateAudio(this.audioClip);
        }

        public override Sprite GetSprite() {
            return sprite;
        }
    }
}
