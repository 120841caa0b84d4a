/*
 * Amplitude modulation as a transform: the chosen modulator defines the modulation and the chosen
 * feature decides how it is applied to the stream, so ApplyTransform only hands the input and
 * modulator to ModulatorFeature.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms.AmplitudeModulation;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Amplitude Modulation")]
    [PropertyChoiceInfo("Applies amplitude modulation to the underlying signal.")]
    public class AmplitudeModulationTransform : TransformBase
    {
        [AppendSelection(typeof(NegativeCosineModulator), typeof(SineModulator), typeof(SineModulatedEnvelopeModulator))]
        public IAmplitudeModulator AmplitudeModulator { get; set; }
        [AppendSelection(typeof(StandardModulator), typeof(InterauralInversionModulator))]
        public IModulatorFeature ModulatorFeature { get; set; }
        
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return ModulatorFeature.ApplyModulator(inputStream, AmplitudeModulator);
        }
    }
}
