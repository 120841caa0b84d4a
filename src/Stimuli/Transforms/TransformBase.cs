using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Base for every entry in TransformCollection. The public overload picks target or standard
    /// behaviour, and subclasses implement only the protected ApplyTransform.
    /// </summary>
    [PropertyGroupTitle("Transform","")]
    [BoolDisplay("ApplyToTargetInterval", "Apply to Target Interval", true)]
    [BoolDisplay("ApplyToStandardInterval", "Apply to Standard Interval", true)]
    public abstract class TransformBase: StimulusPropertyGroup
    {
        #region Serialized Properties
        /// <summary>
        /// A title that will be shown in the editor for this transform item.
        /// </summary>
        [PropertyGroupItemTitle("ItemTitle")]
        public string ItemTitle { get; set; }

        /// <summary>
        /// Whether to apply this stream transformation to a sequence's target interval.
        /// </summary>
        [DisplayInputField("ApplyToTargetInterval")]
        [OverrideDefaultOrdering(1000)]
        public bool ApplyToTargetInterval { get; set; }

        /// <summary>
        /// Whether to apply this stream transformation to a sequence's standard intervals.
        /// </summary>
        [DisplayInputField("ApplyToStandardInterval")]
        [OverrideDefaultOrdering(1000)]
        public bool ApplyToStandardInterval { get; set; }

        /// <summary>
        /// Key properties pair with their display fields by matching string, so the names must stay
        /// identical.
        /// </summary>
        [DisplayInputFieldKey("ApplyToTargetInterval")]
        public string ApplyToTargetIntervalKey { get; set; }
        [DisplayInputFieldKey("ApplyToStandardInterval")]
        public string ApplyToStandardIntervalKey { get; set; }
        #endregion
        /// <summary>
        /// Apply this transformation to an IBGCStream if <see cref="ShouldApply(bool)"/> indicates to do so.
        /// </summary>
        /// <param name="inputStream">The <see cref="IBGCStream"/> to which this transformation may be applied.</param>
        /// <param name="target"><see langword="true"/> if <paramref name="inputStream"/> represents the target interval (as
        /// opposed to a standard interval), <see langword="false"/> for standard intervals.</param>
        public IBGCStream ApplyTransform(IBGCStream inputStream, bool target)
        {
            // When skipped, the same stream instance is returned unchanged, so a chain passes it
            // through.
            if(ShouldApply(target))
            {
                inputStream = ApplyTransform(inputStream);
            }
            return inputStream;
        }
        /// <summary>
        /// Determines whether this transform should be applied.
        /// </summary>
        private bool ShouldApply(bool target)
        {
            // The target and standard flags are independent. With both false the transform never
            // runs.
            if(target)
            {
                return ApplyToTargetInterval;
            }
            else 
            {
                return ApplyToStandardInterval;
            }
        }
        /// <summary>
        /// Override this method to indicate whether the transform will attempt to apply overrides
        /// to Start/End time parameters of an IBGCStream during <see cref="PreIntervalFilterSelector"/> selection.
        /// </summary>
        public virtual bool UtilizesDeferredFeature()
        {
            // Defaults to false. DeferredTruncatorTransform overrides it to report true.
            return false;
        }
        /// <summary>
        /// Override this method to perform the actual steps of applying a transformation to an IBGCStream.
        /// </summary>
        /// <param name="inputStream">The stream to which the transformation should be applied.  Should never be null.</param>
        protected abstract IBGCStream ApplyTransform(IBGCStream inputStream);
    }
}
