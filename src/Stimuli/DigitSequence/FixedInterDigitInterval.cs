/*
 * Holds a fixed inter-digit gap in milliseconds and returns it in seconds, so 500 becomes 0.5.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.DigitSequence {
	[DoubleFieldDisplay("Value", "Duration", 500, 0, 10000, "ms")]
	public class FixedInterDigitInterval : SimpleValueStore<double>, IInterDigitInterval {
		double IInterDigitInterval.GetDuration() => 0.001 * Value;
	}
}
