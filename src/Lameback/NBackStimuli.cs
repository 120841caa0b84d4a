using System;
using System.Collections.Generic;
using DorbeDex.Assessments;
using RALNOFEN.Audio;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;

namespace Lameback
{
    /// <summary>
    /// A stimulus of the n-back: what it shows and plays (PresentWith), the StimulusImage it
    /// stands for (EnumValue) and its name in the logs.
    /// </summary>
    [Serializable]
    public abstract class nBackStimulus
    {
        [SerializeField] private int enumValue;

        public int EnumValue
        {
            get { return enumValue; }
            set { enumValue = value; }
        }

        protected nBackStimulus(int enumValue)
        {
            this.enumValue = enumValue;
        }

        /// <summary>The name a trial log gives it when its value names no StimulusImage.</summary>
        public virtual string Name => GetSprite() != null ? GetSprite().name : EnumValue.ToString();

        public abstract void PresentWith(IStimulusPresenter stimulusDisplay);

        public abstract Sprite GetSprite();
    }

    /// <summary>A picture.</summary>
    [Serializable]
    public class SpriteStimulus : Stimulus
    {
        [SerializeField] private Sprite sprite;

        public SpriteStimulus() : base(0)
        {
        }

        public override void PresentWith(IStimulusPresenter stimulusDisplay)
        {
            stimulusDisplay.sprite = sprite;
        }

        public override void CombineWithAudioVisualStim(AudioVisualStimulus avStim)
        {
            avStim.IntegrateSprite(sprite);
        }

        public override Sprite GetSprite()
        {
            return sprite;
        }
    }

    [Serializable]
    public class SpriteStimulusSet : StimulusSet<SpriteStimulus>
    {
    }

    /// <summary>A spoken letter (a stream, already at the stage's level), shown with a sprite.</summary>
    [Serializable]
    public class AudioLetterStimulus : Stimulus
    {
        private readonly string letter;
        private readonly IBGCStream stream;
        [SerializeField] private Sprite sprite;

        public AudioLetterStimulus(string letter, IBGCStream stream, Sprite sprite, int enumValue) : base(enumValue)
        {
            this.letter = letter;
            this.stream = stream;
            this.sprite = sprite;
        }

        public override string Name => letter;

        public override void PresentWith(IStimulusPresenter stimulusDisplay)
        {
            stimulusDisplay.sprite = sprite;
            if (stream == null) return;
            var player = stimulusDisplay.audioSource.GetComponent<RALNOFENClipPlayer>() ??
                stimulusDisplay.audioSource.gameObject.AddComponent<RALNOFENClipPlayer>();
            player.enabled = true;
            player.PlayStream(stream);
        }

        public override void CombineWithAudioVisualStim(AudioVisualStimulus avStim)
        {
            avStim.IntegrateSprite(sprite);
        }

        public override Sprite GetSprite()
        {
            return sprite;
        }
    }

    [Serializable]
    public class AudioLetterStimulusSet : StimulusSet<AudioLetterStimulus>
    {
    }

    /// <summary>The pictures and tones of the near-transfer sets, by the value their stimuli carry.</summary>
    public enum StimulusImage
    {
        None = 0,
        Cat, Dog, Rabbit, Bird, Fish, Horse,
        Apple, Banana, Carrot, Grapes, Pear, Corn,
        Car, Bus, Train, Plane, Boat, Bicycle,
        ToneLow, ToneMidLow, ToneMid, ToneMidHigh, ToneHigh, ToneHighest,
        MAX
    }

    public static class NearTransferStimManager
    {
        /// <summary>
        /// The logged name of a stimulus: a letter's own name, else the StimulusImage its value
        /// names, else the name it carries.
        /// </summary>
        public static string GetStimulusName(NearTransferSet set, StimulusImage image, string name)
        {
            if (set == NearTransferSet.AudioLetters || image <= StimulusImage.None || image >= StimulusImage.MAX)
            {
                return name;
            }
            return image.ToString();
        }
    }

    /// <summary>Shows a stimulus's picture and plays its sound.</summary>
    public class NBackStimulusDisplay : MonoBehaviour, IStimulusPresenter
    {
        [SerializeField] private Image image;
        [SerializeField] private AudioSource source;

        public Sprite sprite
        {
            get { return image.sprite; }
            set { image.sprite = value; }
        }

        public Color color
        {
            get { return image.color; }
            set { image.color = value; }
        }

        public Material material
        {
            get { return image.material; }
            set { image.material = value; }
        }

        public AudioSource audioSource => source;
    }
}
