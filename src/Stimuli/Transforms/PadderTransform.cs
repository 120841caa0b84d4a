using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    /// <summary>
    /// RMSBehavior is passed unchanged into the chosen strategy, so any level adjustment happens
    /// inside PadBy or PadTo and never here.
    /// </summary>
    [PropertyChoiceTitle("Padder")]
    [EnumDropdownDisplay("RMSBehavior", "RMS Behavior", 1, "GetRMSBehaviorChoices")]
    public class PadderTransform : TransformBase
    {
        #region Serialized Attributes
        /// <summary>
        /// The strategy used to apply padding during the transformation.
        /// </summary>
        [AppendSelection(typeof(PadByStrategy), typeof(PadToStrategy))]
        public IPaddingStrategy PaddingStrategy { get; set; }
        /// <summary>
        /// Selects how RMS Level should be treated when applying the transform.
        /// </summary>
        [DisplayInputField("RMSBehavior")]
        public TransformRMSBehavior RMSBehavior { get; set; }
        #endregion

        // RMS is given opportunity to adjust level prior to padding, if not already applied.
        protected override IBGCStream ApplyTransform(IBGCStream inputStream) => PaddingStrategy.ApplyPadding(inputStream, RMSBehavior);
    }
}
