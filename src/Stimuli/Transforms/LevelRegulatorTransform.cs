using System;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using static RALNOFEN.Audio.StimulusCollectionRenderer;

namespace Stimuli.Transforms
{
    /// <summary>
    /// By default a Sine wave with a ramp will not be scaled considering the ramp
    /// since windowing does not force a recalculation of the RMS level.
    /// </summary>
    [PropertyChoiceTitle("Level Regulator")]
    [PropertyChoiceInfo("Level Regulator Transforms scale the stream's RMS to match the requested level (dB SPL).  If the underlying stimulus provides the RMS Level, it is not recalculated.  For example, by default a Sine wave with a Ramp will not be scaled considering the ramp since windowing does not force a recalculation of the RMS level.  Level Regulation after Spatialization will scale the stimulus based on the Pre-Spatialization RMS Level")]
    public class LevelRegulatorTransform : TransformBase
    {
        [AppendSelection(typeof(FixedStimulusLevel), typeof(RovingStimulusLevel), typeof(ControlledStimulusLevel), typeof(DichoticStimulusLevel))] 
        public IStimulusLevel StimulusLevel { get; set; }
        
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // A dichotic level hands a set of levels to Normalize, and otherwise one level covers
            // the whole stream, while both paths pass cachedSafetyLimit, which comes from the
            // static import of StimulusCollectionRenderer.
            if (StimulusLevel.IsDichotic())
            {
                return inputStream.Normalize(StimulusLevel.GetStimulusLevels(), cachedSafetyLimit);
            }
            
            return inputStream.Normalize(StimulusLevel.GetStimulusLevel(), cachedSafetyLimit);

        }
    }
}
