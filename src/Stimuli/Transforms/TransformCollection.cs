/*
 * Holds an ordered list of transforms and runs a stream through them, either all in sequence or
 * one chosen by index. Each transform decides for itself whether it applies to target or standard
 * intervals. The collection also reports whether any entry regulates level or uses the deferred
 * feature. It pushes a deferred duration into every deferred truncator, and that duration takes
 * effect only for applications made afterwards.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using System.Collections.Generic;
using System.Linq;
using Stimuli.Transforms.Audiometry;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Default")]
    [PropertyGroupTitle("Transforms", "")]
    [PropertyGroupInfo("A collection of transforms to apply to the underlying stimulus.")]
    public class TransformCollection: CommonPropertyGroup
    {
        #region Serialized Attributes
        /// <summary>
        /// The collection of transforms to apply to the input stream.
        /// </summary>
        [PropertyGroupList("Transforms", true)]
        [AppendAddition(
            typeof(LevelRegulatorTransform),
            typeof(TruncatorTransform),
            typeof(PadderTransform),
            typeof(WindowerTransform),
            typeof(SpatializationTransform),
            typeof(BiQuadFilterTransform),
            typeof(ITDInjectorTransform),
            typeof(DelayTransform),
            typeof(CarlileTransform),
            typeof(AmplitudeModulationTransform),
            typeof(ChannelMaskTransform),
            typeof(ButterworthFIRFilter),
            typeof(InterauralInversionTransform),
            typeof(DeferredTruncatorTransform),
            typeof(NoiseVocoderTransform),
            typeof(SegmentorTransform),
            typeof(AudiometricLevelRegulatorTransform)
            )]
        public List<TransformBase> Transforms { get; set; }
        #endregion

        #region Public Interface
        /// <summary>
        /// Each transform receives the output of the one before it, so list order decides the
        /// chain; a null input is returned as null without touching any transform.
        /// </summary>
        public IBGCStream ApplyTransforms(IBGCStream inputStream, bool target)
        {
            if(inputStream != null)
            {
                foreach(var transform in Transforms)
                {
                    inputStream = transform.ApplyTransform(inputStream, target);
                }
            }
            return inputStream;
        }
        /// <summary>
        /// The index is not checked here and is used only when the input is non-null; an
        /// out-of-range index makes the List indexer throw.
        /// </summary>
        public IBGCStream ApplyTransform(IBGCStream inputStream, bool target, int index)
        {
            if (inputStream != null)
            {
                inputStream = Transforms[index].ApplyTransform(inputStream, target);
            }
            return inputStream;
        }

        public bool HasLevelRegulation()
        {
            // The is checks also match subclasses of either regulator type; an empty list gives
            // false.
            return Transforms.Any((x) => (x is LevelRegulatorTransform) || (x is AudiometricLevelRegulatorTransform));
        }

        public bool UtilizesDeferredFeature()
        {
            return Transforms.Any((x) => x.UtilizesDeferredFeature());
        }

        //To avoid overriding base transforms outside of deferred features,
        //this action is localized to types that are known to use it.
        //Additionally, we are mimicing the method used by other deferred
        //features and keep that method unavailable on the base class.
        public void UpdateDeferredDuration(double duration)
        {
            // OfType also picks up subclasses; transforms of other types are left untouched.
            foreach(var deferredTruncator in Transforms.OfType<DeferredTruncatorTransform>())
            {
                deferredTruncator.UpdateDuration(duration);
            }
        }

        #endregion
    }
}
