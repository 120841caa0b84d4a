/*
 * Supplies a configured modulation rate and standard rate in Hz, both 2 by default, reading the
 * result through GetValue with the target flag.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.FM {
	[DoubleFieldDisplay("Value", "Modulation Rate", 2, 0, 100000, "Hz"),
	 DoubleFieldDisplay("StandardValue", "Standard Modulation Rate", 2, 0, 100000, "Hz")]
	public class FixedFrequencyModulationRate : SimpleDoubleValueStore, IFrequencyModulationRate {
		double IFrequencyModulationRate.GetFrequencyModulationRate(bool target) => GetValue(target);
	}
}
