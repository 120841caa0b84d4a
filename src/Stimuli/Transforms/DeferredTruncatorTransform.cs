/*
 * Truncates a stream to a duration that is pushed in through UpdateDuration, and reports that it
 * uses the deferred feature so a collection can find it.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Deferred Truncator")]
    [BoolDisplay("RandomStart", "Random Start", true)]
    [EnumDropdownDisplay("RMSBehavior", "RMS Behavior", 1, "GetRMSBehaviorChoices")]
    public class DeferredTruncatorTransform : TransformBase
    {
        /// <summary>
        /// Holds 0 until UpdateDuration is called; ApplyTransform uses whatever value was stored
        /// last.
        /// </summary>
        private double duration;

        #region Serialized Properties
        [DisplayInputField("RandomStart")]
        public bool RandomStart { get; set; }
        /// <summary>
        /// Selects how RMS Level should be treated when applying the transform.
        /// </summary>
        [DisplayInputField("RMSBehavior")]
        public TransformRMSBehavior RMSBehavior { get; set; }
        #endregion

        public void UpdateDuration(double duration)
        {
            this.duration = duration;
        }

        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return inputStream.Truncate(duration, RandomStart, 0, RMSBehavior);
        }

        /// <summary>
        /// Returning true makes TransformCollection.UtilizesDeferredFeature report true for any
        /// collection that contains this transform.
        /// </summary>
        public override bool UtilizesDeferredFeature()
        {
            return true;
        }
    }
}
