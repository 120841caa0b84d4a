/*
 * Holds a sprite, an audio clip and a tint color, and presents them on an IStimulusPresenter by
 * setting the sprite, color and clip and then starting playback. A combined stimulus is built by
 * handing itself to each source stimulus's CombineWithAudioVisualStim, which writes parts back
 * through the Integrate setters. The second source overwrites anything the first one set, and the
 * enum value is taken from the first.
 */
using System;
using UnityEngine;

namespace DorbeDex.Assessments {
    [Serializable]
    public class AudioVisualStimulus : Stimulus {
        [SerializeField] private Sprite sprite;
        [SerializeField] private AudioClip audioClip;
        [SerializeField] private Color color = Color.white;

        public AudioVisualStimulus(AudioClip audioClip, Sprite sprite, int enumValue = 0) : base(enumValue) {
            this.sprite = sprite;
            this.audioClip = audioClip;
        }

        /// <summary>
        /// Order matters here: stim2 is applied after stim1, so any part both sources supply ends
        /// up as stim2's. A color that neither source writes stays at the field's default of white.
        /// </summary>
        public AudioVisualStimulus(Stimulus stim1, Stimulus stim2) : base(0) {
            stim1.CombineWithAudioVisualStim(this);
            stim2.CombineWithAudioVisualStim(this);
            this.EnumValue = stim1.EnumValue;
        }

        public override void PresentWith(IStimulusPresenter stimulusDisplay) {
            // Set the Sprite's values to the stimulus.

            stimulusDisplay.sprite = this.sprite;
            stimulusDisplay.color = this.color;
            stimulusDisplay.audioSource.clip = audioClip;
            stimulusDisplay.audioSource.Play();
        }

        /// <summary>
        /// Copies all three parts, color included, so whatever the target held before is replaced.
        /// </summary>
        public override void CombineWithAudioVisualStim(AudioVisualStimulus avStim) {
            avStim.IntegrateSprite(this.sprite);
            avStim.IntegrateColor(this.color);
            avStim.IntegrateAudio(this.audioClip);
        }

        public override Sprite GetSprite() {
            return sprite;
        }

        public void IntegrateSprite(Sprite sprite) {
            this.sprite = sprite;
        }

        public void IntegrateColor(Color color) {
            this.color = color;
        }

        public void IntegrateAudio(AudioClip audioClip) {
            this.audioClip = audioClip;
        }
    }
}
