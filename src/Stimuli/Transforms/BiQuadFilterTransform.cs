/*
 * Applies a single biquad filter to a mono stream, with the filter type, critical-frequency
 * source, Q and RMS behavior chosen through the parameter attributes. ApplyTransform rejects
 * non-mono input, then asks CriticalFrequency for a frequency and passes it, together with
 * QualityFactor and RMSBehavior, to the matching biquad extension method. SimpleFilterTypeChoices
 * supplies the dropdown entries that the FilterType attribute refers to by name.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using Stimuli.Transforms.Filters;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("BiQuad Filter", "Q Filter")]
    [PropertyChoiceInfo("Apply a spectral filter to the underlying stimulus, characterized by the Quality Factor.  For Bandpass filters, Q is the Critical Frequency divided by the -3db bandwidth.  A Lowpass filter with a Q of 2^(-0.5), or ~0.7071, is a 2nd order Butterworth Filter.  Lower Q filters have a slower rolloff.")]
    [EnumDropdownDisplay(nameof(FilterType), "Filter Type", defaultValue:0,"SimpleFilterTypeChoices")]
    [DoubleFieldDisplay(nameof(QualityFactor), "Quality Factor", defaultValue: 0.70710678118, minValue: 0.0, maxValue: 100_000, "Hz")]
    [EnumDropdownDisplay(nameof(RMSBehavior), "RMS Behavior", defaultValue:0, "GetRMSBehaviorChoices")]
    public class BiQuadFilterTransform : TransformBase
    {
        [DisplayInputField(nameof(FilterType))] public SimpleFilterType FilterType { get; set; }

        [AppendSelection(typeof(FixedCriticalFrequency), typeof(RovingCriticalFrequency), typeof(ControlledCriticalFrequency))]
        public ICriticalFrequency CriticalFrequency { get; set; }

        [DisplayInputField(nameof(QualityFactor))] public double QualityFactor { get; set; }
        [DisplayInputFieldKey(nameof(QualityFactor))] public string QualityFactorKey { get; set; }
        [DisplayInputField(nameof(RMSBehavior))] public TransformRMSBehavior RMSBehavior { get; set; }

        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // Stereo or multichannel input stops composition with an error carrying this group's
            // path, e.g. a 2-channel stream reports "Input stream has 2 channels".
            if (inputStream.Channels != 1)
            {
                throw new RALNOFEN.Parameters.Exceptions.ParameterizedCompositionException($"QFilters can only be applied to Mono streams.  Input stream has {inputStream.Channels} channels", this.GetGroupPath());
            }
            
            // GetCriticalFrequency is called once, inside the chosen branch, so a single
            // application filters the whole stream at one frequency value.
            switch (FilterType)
            {            
                case SimpleFilterType.Bandpass:
                    return inputStream.BiQuadBandpassFilter(CriticalFrequency.GetCriticalFrequency(), QualityFactor, RMSBehavior);
                case SimpleFilterType.Highpass:
                    return inputStream.BiQuadHighpassFilter(CriticalFrequency.GetCriticalFrequency(), QualityFactor, RMSBehavior);
                case SimpleFilterType.Lowpass:
                    return inputStream.BiQuadLowpassFilter(CriticalFrequency.GetCriticalFrequency(), QualityFactor, RMSBehavior);
                case SimpleFilterType.Notch:
                    return inputStream.BiQuadNotchFilter(CriticalFrequency.GetCriticalFrequency(), QualityFactor, RMSBehavior);
                // Any enum value outside the four listed cases throws a plain Exception instead of
                // passing the stream through unfiltered.
                default:
                    throw new Exception($"Unsupported FilterType: {FilterType}");
            }
        }
        
        /// <summary>
        /// Named by the FilterType dropdown attribute; each pair's integer is the enum value cast
        /// to int, so a dropdown selection maps straight back to a SimpleFilterType.
        /// </summary>
        public static List<ValueNamePair> SimpleFilterTypeChoices()
        {
            return new List<ValueNamePair>
            {
                //keep these between 0 and 3!
                new ValueNamePair((int)SimpleFilterType.Bandpass, SimpleFilterType.Bandpass.ToDisplayName()),
                new ValueNamePair((int)SimpleFilterType.Highpass, SimpleFilterType.Highpass.ToDisplayName()),
                new ValueNamePair((int)SimpleFilterType.Lowpass, SimpleFilterType.Lowpass.ToDisplayName()),
                new ValueNamePair((int)SimpleFilterType.Notch, SimpleFilterType.Notch.ToDisplayName()),
            };
        }
    }
}
