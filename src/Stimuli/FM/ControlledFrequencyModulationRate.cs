/*
 * Exposes a controlled double as the modulation rate in Hz, with fields for base, convergence,
 * limits, a standard value and step sizing, all within 0 to 100000.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.FM {
	[DoubleFieldDisplay("BaseValue", "Base Modulation Rate", 2, 0, 100000, "Hz"),
	 DoubleFieldDisplay("ConvergenceValue", "Convergence Modulation Rate", 0, 0, 100000, "Hz"),
	 DoubleFieldDisplay("Min", "Minimum Modulation Rate", 0, 0, 100000, "Hz"),
	 DoubleFieldDisplay("Max", "Maximum Modulation Rate", 10000, 0, 100000, "Hz"),
	 DoubleFieldDisplay("StandardValue", "Standard Modulation Rate", 0, 0, 100000, "Hz"),
	 DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, 1, 100000),
	 DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, 1, 100000),
	 DoubleFieldDisplay("BaseStepSize", "Base Step Size", 2, 0, 100000, "Hz")]
	public class ControlledFrequencyModulationRate : ControlledDoubleProperty, IFrequencyModulationRate {
		/// <summary>
		/// The target flag passes straight to GetValue, so target and non-target presentations may
		/// receive different rates.
		/// </summary>
		double IFrequencyModulationRate.GetFrequencyModulationRate(bool target) => GetValue(target);
	}
}
