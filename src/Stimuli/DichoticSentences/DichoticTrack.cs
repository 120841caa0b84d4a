/*
 * Describes one track of a dichotic stimulus as a transform collection plus an include flag, and
 * forwards both IDichoticTrack calls to that collection.
 */
namespace Stimuli.DichoticSentences {
    [RALNOFEN.Parameters.BoolDisplayAttribute("IncludeTrack", "Include Track", true)]
    public class DichoticTrack : RALNOFEN.Parameters.StimulusPropertyGroup, IDichoticTrack, RALNOFEN.Parameters.IPropertyGroup {
        [RALNOFEN.Parameters.AppendSelectionAttribute(new System.Type[] {
                typeof(Stimuli.Transforms.TransformCollection)})]
        public Stimuli.Transforms.TransformCollection TrackTransforms {
            get;
            set;
        }

        bool IDichoticTrack.HasLevelRegulation() {
            return TrackTransforms.HasLevelRegulation();
        }

        /// <summary>
        /// The target flag is passed through unchanged to the collection.
        /// </summary>
        RALNOFEN.Audio.IBGCStream IDichoticTrack.ApplyTransforms(RALNOFEN.Audio.IBGCStream inputStream, bool target) {
            return TrackTransforms.ApplyTransforms(inputStream, target);
        }

        /// <summary>
        /// The initializer sets the same default of true that the class attribute declares for the
        /// UI.
        /// </summary>
        [RALNOFEN.Parameters.DisplayInputFieldAttribute("IncludeTrack")]
        public bool IncludeTrack {
            get;
            set;
        } = true;
    }
}
