/*
 * Forwards frequency bounds, band count, FFT size, overlap ratio, RMS behavior and a random source
 * to the NoiseVocode extension of a mono stream. ApplyTransform rejects any stream that is not
 * single-channel. It then passes FFTSize and OverlapRatio through CeilingToPowerOfTwo, while the
 * other settings go through unchanged. The random source is a delegate provided through
 * IRandomizer, and it has to be assigned before the transform runs.
 */
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio;
using RALNOFEN.Parameters.Exceptions;
using RALNOFEN.Parameters;
using UnityEngine;
using RALNOFEN.Mathematics;
using System;
using System.Linq;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Noise Vocoder")]
    [PropertyChoiceInfo("Slices the underlying stimulus into discrete spectral bands from which envelopes are extracted and applied to noise. FFT Size and Overlap Ratio will be rounded up to the next power of 2.")]
    [IntFieldDisplay("BandCount", "Frequency Band Count", 22, 0, 1000, postpend: "bands")]
    [DoubleFieldDisplay("LowerBound", "Frequency Lower Bound", 20, minValue: 0.0, maxValue: 100000.0, postpend: "Hz")]
    [DoubleFieldDisplay("UpperBound", "Frequency Upper Bound", 16000, minValue: 0.0, maxValue: 100000.0, postpend: "Hz")]
    [IntFieldDisplay("FFTSize", "FFT Size", 4096, 2, 1000000, "samples")]
    [IntFieldDisplay("OverlapRatio", "Overlap Ratio", 4, 1, 1024, "overlaps per window")]
    [EnumDropdownDisplay("RMSBehavior", "RMS Behavior", 1, "GetRMSBehaviorChoices")]
    public class NoiseVocoderTransform : TransformBase, IRandomizer
    {
        #region Serialized Attributes
        [DisplayInputField("LowerBound")]
        public double LowerBound { get; set; }
        [DisplayInputFieldKey("LowerBound")]
        public string LowerBoundKey { get; set; }
        [DisplayInputField("UpperBound")]
        public double UpperBound { get; set; }
        [DisplayInputFieldKey("UpperBound")]
        public string UpperBoundKey { get; set; }
        [DisplayInputField("BandCount")]
        public int BandCount { get; set; }
        [DisplayInputFieldKey("BandCount")]
        public string BandCountKey { get; set; }
        [DisplayInputField("FFTSize")]
        public int FFTSize { get; set; }
        [DisplayInputFieldKey("FFTSize")]
        public string FFTSizeKey { get; set; }
        [DisplayInputField("OverlapRatio")]
        public int OverlapRatio { get; set; }
        [DisplayInputFieldKey("OverlapRatio")]
        public string OverlapRatioKey { get; set; }
        /// <summary>
        /// Selects how RMS Level should be treated when applying the transform.
        /// </summary>
        [DisplayInputField("RMSBehavior")]
        public TransformRMSBehavior RMSBehavior { get; set; }
        #endregion

        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // Validation
            if (inputStream.Channels != 1)
            {
                // Unlike the Carlile transform, this method does not check for unbounded length;
                // only the channel count is validated.
                throw new ParameterizedCompositionException($"NoiseVocoders can only be applied to Mono streams. Input stream has {inputStream.Channels} channels", this.GetGroupPath());
            }
            // Only FFTSize and OverlapRatio are converted; LowerBound, UpperBound and BandCount
            // reach NoiseVocode with no range check in this method. Reading Randomizer here
            // invokes the stored delegate.
            return inputStream.NoiseVocode(LowerBound, UpperBound, BandCount, GeneralMath.CeilingToPowerOfTwo(FFTSize), GeneralMath.CeilingToPowerOfTwo(OverlapRatio), RMSBehavior, Randomizer);
        }

        #region IRandomizer
        private Func<System.Random> randomizerGetter;

        protected System.Random Randomizer => randomizerGetter();

        /// <summary>
        /// Stores the factory rather than a Random instance, so every Randomizer read calls it
        /// again and uses whichever instance it returns at that time.
        /// </summary>
        void IRandomizer.AssignRandomizer(Func<System.Random> randomizerGetter)
        {
            this.randomizerGetter = randomizerGetter;
        }
        #endregion
    }
}
