/*
 * Builds a set of frequency band edges and passes them, with an RMS behavior and a random source,
 * to the CarlileShuffle extension of a mono, finite-length stream. ApplyTransform checks the
 * stream first. It then picks an evenly or a geometrically spaced edge sequence from LowerBound to
 * UpperBound, with BandCount + 1 values. The random source comes from a delegate set through
 * IRandomizer.
 */
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio;
using RALNOFEN.Parameters.Exceptions;
using RALNOFEN.Parameters;
using System.Collections.Generic;
using UnityEngine;
using System;
using RALNOFEN.Mathematics;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Carlile Transform")]
    [PropertyChoiceInfo("Slices the underlying stimulus into discrete spectral bands which are cyclically (temporally) rotated randomly before resynthesis.  Based on Carlile and Corkhill (2015).")]
    [EnumDropdownDisplay("FrequencyDistribution", "Frequency Distribution", 0, "FrequencyDistributionChoices")]
    [DoubleFieldDisplay("LowerBound", "Frequency Lower Bound", 20, minValue: 0.0, maxValue: 100000.0, postpend: "Hz")]
    [DoubleFieldDisplay("UpperBound", "Frequency Upper Bound", 16000, minValue: 0.0, maxValue: 100000.0, postpend: "Hz")]
    [IntFieldDisplay("BandCount", "Frequency Band Count", 22, 0, 1000, "bands")]
    [EnumDropdownDisplay("RMSBehavior", "RMS Behavior", 1, "GetRMSBehaviorChoices")]
    public class CarlileTransform: TransformBase, IRandomizer
    {
        #region Serialized Attributes
        [DisplayInputField("FrequencyDistribution")]
        public FrequencyDistribution FrequencyDistribution { get; set; }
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
                throw new ParameterizedCompositionException($"CarlileTransforms can only be applied to Mono streams. Input stream has {inputStream.Channels} channels", this.GetGroupPath());
            }
            // A ChannelSamples of int.MaxValue is the only count this check rejects as unbounded.
            if (inputStream.ChannelSamples == int.MaxValue)
            {
                throw new ParameterizedCompositionException($"CarlileTransforms can only be applied to finite duration streams. Apply a Truncator first.", this.GetGroupPath());
            }

            IEnumerable<double> freqBounds;
            // Both distributions are iterators, so the edges are computed only when CarlileShuffle
            // enumerates them, using the property values at that moment.
            switch (FrequencyDistribution)
            {
                case FrequencyDistribution.Exponential:
                    freqBounds = ExponentialDistribution();
                    break;
                case FrequencyDistribution.Linear:
                    freqBounds = LinearDistribution();
                    break;
                // An unrecognized enum value logs an error and then falls through to the
                // exponential case instead of throwing.
                default:
                    Debug.LogError($"Unexpected FrequencyDistribution: {FrequencyDistribution}");
                    goto case FrequencyDistribution.Exponential;
            }

            return inputStream.CarlileShuffle(freqBounds, RMSBehavior, Randomizer);
        }

        private IEnumerable<double> LinearDistribution()
        {
            // With LowerBound 100, UpperBound 500 and BandCount 4, the step is 100 and the loop
            // yields 100, 200, 300, 400, 500; BandCount 0 yields only LowerBound.
            double freqDiff = (UpperBound - LowerBound) / BandCount;
            double freq = LowerBound;
            for (int carrierTone = 0; carrierTone < BandCount + 1; carrierTone++)
            {
                yield return freq;
                freq += freqDiff;
            }
        }

        private IEnumerable<double> ExponentialDistribution()
        {
            // With LowerBound 100, UpperBound 1600 and BandCount 4, the ratio is 16^(1/4) = 2,
            // yielding 100, 200, 400, 800, 1600.
            double freqRatio = Math.Pow(UpperBound/LowerBound, 1.0/BandCount);
            // A zero LowerBound makes the quotient infinite, or NaN if UpperBound is zero too; the
            // ratio then becomes 1 and every edge equals LowerBound.
            if (Double.IsNaN(freqRatio) || Double.IsInfinity(freqRatio))
            {
                freqRatio = 1;
            }
            double freq = LowerBound;
            for (int carrierTone = 0; carrierTone < BandCount + 1; carrierTone++)
            {
                yield return freq;
                freq *= freqRatio;
            }
        }
        #region IRandomizer
        private Func<System.Random> randomizerGetter;

        /// <summary>
        /// Each read invokes the stored delegate, so AssignRandomizer must run before
        /// ApplyTransform, and the delegate, not a fixed instance, decides which Random is used.
        /// </summary>
        protected System.Random Randomizer => randomizerGetter();

        void IRandomizer.AssignRandomizer(Func<System.Random> randomizerGetter)
        {
            this.randomizerGetter = randomizerGetter;
        }
        #endregion
    }
}
