using System;
using Lameback;
using UnityEngine;

namespace DorbeDex.Assessments {
    /// <summary>
    /// A stimulus of the assessments' stimulus sets: an n-back stimulus that can also lend its
    /// picture and sound to an audio-visual one.
    /// </summary>
    [Serializable]
    public abstract class Stimulus : nBackStimulus {
        protected Stimulus(int enumValue) : base(enumValue) {
        }

        /// <summary>Copies what this stimulus shows or plays into avStim.</summary>
        public abstract void CombineWithAudioVisualStim(AudioVisualStimulus avStim);
    }

    /// <summary>
    /// What a stimulus is presented on: a picture (its sprite, colour and material) and a sound
    /// source.
    /// </summary>
    public interface IStimulusPresenter {
        Sprite sprite { get; set; }
        Color color { get; set; }
        Material material { get; set; }
        AudioSource audioSource { get; }
    }

    /// <summary>A trial's stimulus with what it is to the stimulus n back.</summary>
    public class StimulusData {
        public Stimulus stimulus;
        public StimulusType type;
    }
}
