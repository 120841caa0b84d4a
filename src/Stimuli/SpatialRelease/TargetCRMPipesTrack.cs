/*
 * A target track made of a talker choice, a callsign choice and a transform collection. Each
 * interface call is forwarded to the matching part. Unlike TargetCRMTrack, it has no number or
 * color selection, so it exposes only talker, callsign and transform data.
 */
using System.Collections.Generic;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms;

namespace Stimuli.SpatialRelease
{
    public class TargetCRMPipesTrack : StimulusPropertyGroup, ITargetPipesTrack
    {
        /// <summary>
        /// Offers three talker choices; CustomRandomSimpleTalker is not among them.
        /// </summary>
        [AppendSelection(typeof(CustomRandomTalker), typeof(RandomTalker), typeof(FixedTalker))]
        public ITalkerSelection TalkerSelection { get; set; }
        [AppendSelection(typeof(FixedCallsign), typeof(RandomCallsign), typeof(CustomRandomCallsign))]
        public ICallsignSelection CallsignSelection { get; set; }
        [AppendSelection(typeof(TransformCollection))]
        public TransformCollection TargetTransforms { get; set; }

        TransformCollection ITargetPipesTrack.GetTargetTransforms()
        {
            return TargetTransforms;
        }

        bool ICommonTargetTrack.HasLevelRegulation()
        {
            // The track's level regulation is whatever its transform collection reports.
            return TargetTransforms.HasLevelRegulation();
        }

        Talker ICommonTargetTrack.GetTalker()
        {
            // The talker returned depends on the selection's own timing rules, so repeated calls
            // can differ.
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

        List<Talker> ICommonTargetTrack.GetTalkers()
        {
            return TalkerSelection.GetTalkers();
        }

        List<Callsign> ICommonTargetTrack.GetCallsigns()
        {
            return CallsignSelection.GetCallsigns();
        }

        IBGCStream ICommonTargetTrack.ApplyTransforms(IBGCStream inputStream, bool target)
        {
            // The target flag is passed unchanged to the transform collection.
            return TargetTransforms.ApplyTransforms(inputStream, target);
        }
    }
}
