/*
 * Spatializes a mono stream by reading an angular offset and an HRTF file path from selectable
 * sources and passing both to the Spatialize extension.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;
using RALNOFEN.Mathematics;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Spatializer")]
    [PropertyChoiceInfo("Spatializes the underlying stimulus to the specified offset relative to Forward.  Positive offset angles result in spatial offsets right of forward.")]
    public class SpatializationTransform : TransformBase
    {
        [AppendSelection(typeof(FixedSpatialOffset), typeof(RovingSpatialOffset), typeof(ControlledSpatialOffset))]
        public ISpatialOffset SpatialOffset { get; set; }

        [AppendSelection(typeof(DefaultHRTFSource), typeof(CustomHRTFSource))]
        public IHRTFSource HRTFSource { get; set; }

        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // Any channel count other than 1 throws before either source is read.
            if (inputStream.Channels != 1)
            {
                throw new ParameterizedCompositionException($"Spatializer only works on mono streams.  Input stream has {inputStream.Channels} channels.", this.GetGroupPath());
            }
            // The offset is read on every application, so each call gets whatever value the chosen
            // offset source holds at that time.
            double offset = SpatialOffset.GetOffset();
            string path = HRTFSource.HRTFPath;
            return inputStream.Spatialize(offset, path);
        }
    }
}
