/*
 * A target track made of talker, callsign, number and color selections plus a transform
 * collection. Every interface call is forwarded to the matching part. The ITargetTrack members add
 * single and list access for colors and numbers on top of the common talker and callsign members.
 * Each value returned reflects the current state of the selection it comes from.
 */
using System.Collections.Generic;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms;

namespace Stimuli.SpatialRelease
{
    public class TargetCRMTrack : StimulusPropertyGroup, ITargetTrack
    {
        [AppendSelection(typeof(CustomRandomTalker), typeof(RandomTalker), typeof(FixedTalker))]
        public ITalkerSelection TalkerSelection { get; set; }
        [AppendSelection(typeof(FixedCallsign), typeof(RandomCallsign), typeof(CustomRandomCallsign))]
        public ICallsignSelection CallsignSelection { get; set; }
        /// <summary>
        /// Offers random, fixed and custom random number choices, in that order.
        /// </summary>
        [AppendSelection(typeof(RandomNumberSelection), typeof(FixedNumberSelection), typeof(CustomRandomNumberSelection))]
        public INumberSelection NumberSelection { get; set; }
        /// <summary>
        /// Offers random, fixed and custom random color choices, in that order.
        /// </summary>
        [AppendSelection(typeof(RandomColorSelection), typeof(FixedColorSelection), typeof(CustomRandomColorSelection))]
        public IColorSelection ColorSelection { get; set; }
        [AppendSelection(typeof(TransformCollection))]
        public TransformCollection TargetTransforms { get; set; }

        TransformCollection ITargetTrack.GetTargetTransforms()
        {
            return TargetTransforms;
        }

        bool ICommonTargetTrack.HasLevelRegulation()
        {
            // Level regulation comes from the transform collection alone, not from any selection.
            return TargetTransforms.HasLevelRegulation();
        }

        Talker ICommonTargetTrack.GetTalker()
        {
            return TalkerSelection.GetTalker();
        }

        TalkerLanguage ICommonTargetTrack.GetTalkerLanguage()
        {
            return TalkerSelection.GetTalkerLanguage();
        }

        Callsign ICommonTargetTrack.GetCallsign()
        {
            return CallsignSelection.GetCallsign();
        }

        SelectionColor ITargetTrack.GetColor()
        {
            // Returns the color selection's current choice, which follows that selection's own
            // timing.
            return ColorSelection.GetSelectionColor();
        }

        SelectionNumber ITargetTrack.GetNumber()
        {
            // Returns the number selection's current choice.
            return NumberSelection.GetSelectionNumber();
        }

        List<Talker> ICommonTargetTrack.GetTalkers()
        {
            return TalkerSelection.GetTalkers();
        }

        List<Callsign> ICommonTargetTrack.GetCallsigns()
        {
            return CallsignSelection.GetCallsigns();
        }

        List<SelectionColor> ITargetTrack.GetColors()
        {
            // The full list of candidate colors, as opposed to the single current color from
            // GetColor.
            return ColorSelection.GetSelectionColors();
        }

        List<SelectionNumber> ITargetTrack.GetNumbers()
        {
            return NumberSelection.GetSelectionNumbers();
        }

        IBGCStream ICommonTargetTrack.ApplyTransforms(IBGCStream inputStream, bool target)
        {
            // The target flag is passed unchanged to the transform collection.
            return TargetTransforms.ApplyTransforms(inputStream, target);
        }
    }
}
