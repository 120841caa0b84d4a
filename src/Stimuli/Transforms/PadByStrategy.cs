/*
 * Pads a stream by separate leading and trailing durations, each taken from a selectable
 * IPaddingDuration implementation; PadderTransform offers it as one of its padding strategies.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("By Duration","PadBy")]
    public class PadByStrategy: StimulusPropertyGroup, IPaddingStrategy
    {
        #region Serialized Attributes
        /// <summary>
        /// The amount of time (samples) to pad before the start of the stream.
        /// </summary>
        [AppendSelection(
            typeof(FixedPaddingDuration),
            typeof(DisabledPaddingDuration),
            typeof(RovingPaddingDuration),
            typeof(ControlledPaddingDuration))]
        [PropertyGroupTitle("Leading Padding Duration", "")]
        public IPaddingDuration LeadingPaddingDuration { get; set; }
        /// <summary>
        /// The amount of time (samples) to pad after the end of the stream.
        /// </summary>
        [AppendSelection(
            typeof(FixedPaddingDuration),
            typeof(DisabledPaddingDuration),
            typeof(RovingPaddingDuration),
            typeof(ControlledPaddingDuration))]
        [PropertyGroupTitle("Trailing Padding Duration", "")]
        public IPaddingDuration TrailingPaddingDuration { get; set; }
        #endregion

        #region Location/Order of RMSL adjustments is handled in PaddingTransform
        IBGCStream IPaddingStrategy.ApplyPadding(IBGCStream inputStream, TransformRMSBehavior rmsBehavior)
        {
            // Both durations are read on every call, the leading one first; the controlled
            // implementation delivers them in seconds, because it divides its millisecond value by
            // 1000.
            double leadingDuration = LeadingPaddingDuration.GetDuration();
            double trailingDuration = TrailingPaddingDuration.GetDuration();

            // This method does not use the RMS behavior; it passes the caller's value to PadBy
            // unchanged.
            return inputStream.PadBy(leadingDuration, trailingDuration, rmsBehavior);
        }
        #endregion
    }
}
