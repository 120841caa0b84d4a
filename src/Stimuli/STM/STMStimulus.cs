using RALNOFEN.Parameters;
using Stimuli.FM;

namespace Stimuli.STM
{
	/// <summary>
	/// A spectro-temporal modulation (a moving ripple): a noise of many carriers whose envelope is
	/// a sinusoid over log frequency (spectral rate, cycles per octave) that drifts in time
	/// (temporal rate, Hz) with the given depth.
	/// </summary>
	[PropertyChoiceTitle("Spectro-Temporal Modulation", "STM")]
	public class STMStimulus : StimulusBase
	{
		[AppendSelection(typeof(FixedStimulusDuration), typeof(RovingStimulusDuration), typeof(ControlledStimulusDuration))]
		public ISimulusDuration StimulusDuration { get; set; }

		[AppendSelection(typeof(FixedModulation))]
		public IModulationDepth ModulationDepth { get; set; }

		[AppendSelection(typeof(FixedTemporalModulationRate))]
		public ITemporalModulationRate TemporalModulationRate { get; set; }

		[AppendSelection(typeof(FixedSpectralModulationRate))]
		public ISpectralModulationRate SpectralModulationRate { get; set; }

		[AppendSelection(typeof(NoiseCarrierDistribution), typeof(BandCarrierDistribution))]
		public ICarrierDistribution CarrierDistribution { get; set; }

		public override SoundBase ConstructSound() => new STMRenderer(this);
	}
}
