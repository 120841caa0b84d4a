/*
 * Pads a stream to a target total duration. The duration comes from a selectable stimulus-duration
 * implementation, and a placement setting decides where the original stimulus sits.
 * GetStimulusPlacementChoices, named in the class attribute, fills the placement dropdown, and
 * both properties are read each time ApplyPadding runs.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using System.Collections.Generic;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("To Duration", "PadTo")]
    [EnumDropdownDisplay("Stimulus Placement", "Stimulus Placement", 1, "GetStimulusPlacementChoices")]
    public class PadToStrategy: StimulusPropertyGroup, IPaddingStrategy
    {
        #region Serialized Attributes
        /// <summary>
        /// The duration (samples) of the signal.
        /// </summary>
        [AppendSelection(
            typeof(FixedSimpleStimulusDuration),
            typeof(RovingStimulusDuration),
            typeof(ControlledSimpleStimulusDuration))]
        public ISimulusDuration StimulusDuration { get; set; }
        /// <summary>
        /// Controls where the padded stimulus will be placed; at the front, back, or centered.
        /// </summary>
        [DisplayInputField("Stimulus Placement")]
        public StreamPadder.StimulusPlacement StimulusPlacement { get; set; }
        #endregion

        #region Location/Order of RMSL adjustments is handled in PaddingTransform
        IBGCStream IPaddingStrategy.ApplyPadding(IBGCStream inputStream, TransformRMSBehavior rmsBehavior)
        {
            // The duration is fetched anew on each call rather than cached.
            double stimulusDuration = StimulusDuration.GetStimulusDuration(true);

            // The RMS behavior comes from the caller and is passed to PadTo unchanged.
            return inputStream.PadTo(stimulusDuration, StimulusPlacement, rmsBehavior);
        }
        #endregion

        #region Drop-down Parameter Completions
        /// <summary>
        /// Returns a new list on each call with three entries in the order Back, Center, Front,
        /// pairing each enum value with its label.
        /// </summary>
        public static List<ValueNamePair> GetStimulusPlacementChoices()
        {
            var allChoices = new List<ValueNamePair>();
            allChoices.Add(new ValueNamePair(StreamPadder.StimulusPlacement.Back, "Pad Back"));
            allChoices.Add(new ValueNamePair(StreamPadder.StimulusPlacement.Center, "Center Stimulus"));
            allChoices.Add(new ValueNamePair(StreamPadder.StimulusPlacement.Front, "Pad Front"));
            return allChoices;
        }
        #endregion
    }
}
