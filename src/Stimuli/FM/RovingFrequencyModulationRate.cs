/*
 * Supplies a roving modulation rate in Hz from the randomizing double base, configured by bounds,
 * central value, radius, radial factor and generation frequency.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.FM {
	[EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123"),
	 DoubleFieldDisplay("LowerBound", "Modulation Rate Lower Bound", 1, 0, 100000, "Hz"),
	 DoubleFieldDisplay("UpperBound", "Modulation Rate Upper Bound", 4, 0, 100000, "Hz"),
	 DoubleFieldDisplay("CentralValue", "Modulation Rate Central Value", 2, 0, 100000, "Hz"),
	 DoubleFieldDisplay("RovingRadius", "Modulation Rate Roving Radius", 1, 0, 100000, "Hz"),
	 DoubleFieldDisplay("RovingRadialFactor", "Modulation Rate Roving Radial Factor", 2, 1, 100000)]
	public class RovingFrequencyModulationRate : RandomizingDoubleProperty, IFrequencyModulationRate {
		/// <summary>
		/// The target flag is ignored, so target and reference both get the current DoubleValue.
		/// </summary>
		double IFrequencyModulationRate.GetFrequencyModulationRate(bool target) => DoubleValue;
	}
}
