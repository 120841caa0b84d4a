/*
 * Supplies a single configured digit count, 1 to 20 and 3 by default, unchanged for every
 * sequence.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.DigitSequence {
	[IntFieldDisplay("Value", "Digit Count", 3, 1, 20, "digits")]
	public class FixedDigitCount : SimpleValueStore<int>, IDigitCount {
		int IDigitCount.GetDigitCount() => Value;
	}
}
