/*
 * Wraps a transform collection for a BKB track; both interface calls pass straight through to
 * TrackTransforms, forwarding the stream and target flag unchanged, while IncludeTrack defaults to
 * true.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms;

namespace Stimuli.BKBSentences
{
    [BoolDisplay(nameof(IncludeTrack), "Include Track", true)]
    public class BKBTrack : StimulusPropertyGroup, IBKBTrack
    {
        [AppendSelection(typeof(TransformCollection))]
        public TransformCollection TrackTransforms { get; set; }

        [DisplayInputField(nameof(IncludeTrack))]
        public bool IncludeTrack { get; set; } = true;

        bool IBKBTrack.HasLevelRegulation()
        {
            return TrackTransforms.HasLevelRegulation();
        }

        IBGCStream IBKBTrack.ApplyTransforms(IBGCStream inputStream, bool target)
        {
            return TrackTransforms.ApplyTransforms(inputStream, target);
        }
    }
}
