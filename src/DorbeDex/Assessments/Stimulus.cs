using System;
using UnityEngine;

namespace DorbeDex.Assessments
{
    /// <summary>
    /// One stimulus of an assessment's set. EnumValue tells which of its kind it is; a stimulus
    /// shows itself on a presenter, and passes its parts on when several are combined into one
    /// audio-visual stimulus.
    /// </summary>
    [Serializable]
    public abstract class Stimulus
    {
        [SerializeField] private int enumValue;

        public int EnumValue
        {
            get => enumValue;
            set => enumValue = value;
        }

        protected Stimulus(int enumValue)
        {
            this.enumValue = enumValue;
        }

        public abstract void PresentWith(IStimulusPresenter stimulusDisplay);

        public abstract void CombineWithAudioVisualStim(AudioVisualStimulus avStim);

        public abstract Sprite GetSprite();
    }

    /// <summary>What shows a stimulus: a picture with its colour and material, and a sound.</summary>
    public interface IStimulusPresenter
    {
        Sprite sprite { get; set; }
        Color color { get; set; }
        Material material { get; set; }
        AudioSource audioSource { get; }
    }

    /// <summary>A stimulus that is heard only.</summary>
    [Serializable]
    public class AudioStimulus : Stimulus
    {
        [SerializeField] private AudioClip audioClip;

        public AudioStimulus(AudioClip audioClip, int enumValue = 0) : base(enumValue)
        {
            this.audioClip = audioClip;
        }

        public override void PresentWith(IStimulusPresenter stimulusDisplay)
        {
            stimulusDisplay.audioSource.clip = audioClip;
            stimulusDisplay.audioSource.Play();
        }

        public override void CombineWithAudioVisualStim(AudioVisualStimulus avStim)
        {
            avStim.IntegrateAudio(audioClip);
        }

        public override Sprite GetSprite()
        {
            return null;
        }
    }

    /// <summary>A trial's stimulus with what it is to the stimulus n back.</summary>
    public class StimulusData
    {
        public Stimulus stimulus;
        public Lameback.StimulusType type;
    }
}
