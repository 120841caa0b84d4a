/*
 * Supplies a roving modulation range in Hz from the randomizing double base, configured by bounds,
 * central value, radius, radial factor and generation frequency.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.FM {
	[EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123"),
	 DoubleFieldDisplay("LowerBound", "Modulation Range Lower Bound", 10, 0, 100000, "Hz"),
	 DoubleFieldDisplay("UpperBound", "Modulation Range Upper Bound", 40, 0, 100000, "Hz"),
	 DoubleFieldDisplay("CentralValue", "Modulation Range Central Value", 20, 0, 100000, "Hz"),
	 DoubleFieldDisplay("RovingRadius", "Modulation Range Roving Radius", 10, 0, 100000, "Hz"),
	 DoubleFieldDisplay("RovingRadialFactor", "Modulation Range Roving Radial Factor", 2, 1, 100000)]
	public class RovingFrequencyModulationRange : RandomizingDoubleProperty, IFrequencyModulationRange {
		/// <summary>
		/// The target flag is ignored, so target and reference both get the current DoubleValue.
		/// </summary>
		double IFrequencyModulationRange.GetFrequencyModulationRange(bool target) => DoubleValue;
	}
}
