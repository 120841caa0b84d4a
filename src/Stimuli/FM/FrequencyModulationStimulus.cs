/*
 * Holds the settings of a frequency modulation stimulus and hands them to
 * FrequencyModulationRenderer. Each slot chooses among fixed, roving, controlled or other
 * implementations.
 */
using UnityEngine;
using RALNOFEN.Parameters;

namespace Stimuli.FM {
	[PropertyChoiceTitle("Frequency Modulation", "FM")]
	public class FrequencyModulationStimulus : StimulusBase {
		[AppendSelection(typeof(FixedStimulusDuration), typeof(RovingStimulusDuration), typeof(ControlledStimulusDuration))]
		public ISimulusDuration StimulusDuration { get; set; }

		/// <summary>
		/// Determines, per channel, whether the renderer silences it, uses reference values, or
		/// modulates it with target values.
		/// </summary>
		[AppendSelection(typeof(OneEarFixedModulation), typeof(OneEarRandomizedModulation), typeof(BothEarsModulation))]
		public IModulationPresentation ModulationPresentation { get; set; }

		[AppendSelection(typeof(FixedFrequencyModulationRate), typeof(RovingFrequencyModulationRate), typeof(ControlledFrequencyModulationRate))]
		public IFrequencyModulationRate FrequencyModulationRate { get; set; }

		[AppendSelection(typeof(FixedFrequencyModulationRange), typeof(RovingFrequencyModulationRange), typeof(ControlledFrequencyModulationRange))]
		public IFrequencyModulationRange FrequencyModulationRange { get; set; }

		/// <summary>
		/// The renderer iterates the tones returned here, summing each one's frequency and
		/// amplitude into the output.
		/// </summary>
		[AppendSelection(typeof(FixedSingleToneCarrierDistribution), typeof(RovingSingleToneCarrierDistribution), typeof(BandCarrierDistribution), typeof(NoiseCarrierDistribution), typeof(FixedHarmonicComplexCarrierDistribution), typeof(RovingHarmonicComplexCarrierDistribution))]
		public ICarrierDistribution CarrierDistribution { get; set; }

		public override SoundBase ConstructSound() {
			return new FrequencyModulationRenderer(this);
		}
	}
}
