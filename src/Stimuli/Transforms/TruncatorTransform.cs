using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Takes its duration from a configured StimulusDuration, whereas DeferredTruncatorTransform
    /// receives its duration from outside.
    /// </summary>
    [PropertyChoiceTitle("Truncator")]
    [BoolDisplay("RandomStart", "Random Start", true)]
    [EnumDropdownDisplay("RMSBehavior", "RMS Behavior", 1, "GetRMSBehaviorChoices")]
    public class TruncatorTransform: TransformBase
    {
        #region Serialized Attributes
        /// <summary>
        /// The amount of time (samples) to trim off the end of the stream.
        /// </summary>
        [AppendSelection(
            typeof(FixedSimpleStimulusDuration),
            typeof(RovingStimulusDuration),
            typeof(ControlledSimpleStimulusDuration))]
        public ISimulusDuration StimulusDuration { get; set; }
        /// <summary>
        /// Determines whether to start at a random point within the stream padding.
        /// </summary>
        [DisplayInputField("RandomStart")]
        public bool RandomStart { get; set; }
        /// <summary>
        /// Selects how RMS Level should be treated when applying the transform.
        /// </summary>
        [DisplayInputField("RMSBehavior")]
        public TransformRMSBehavior RMSBehavior { get; set; }
        #endregion

        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // The duration is drawn on every application, so roving or controlled durations can
            // differ between intervals.
            return inputStream.Truncate(StimulusDuration.GetStimulusDuration(true), RandomStart, 0, RMSBehavior);
        }
    }
}
