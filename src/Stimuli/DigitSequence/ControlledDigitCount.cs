/*
 * Exposes the integer from the controlled base property's GetValue as a sequence's digit count,
 * with base, minimum and maximum fields each limited to 1 to 20 digits.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.DigitSequence {
	[IntFieldDisplay("BaseValue", "Base Digit Count", 3, 1, 20, "digits"),
	 IntFieldDisplay("Min", "Minimum Digit Count", 1, 1, 20, "digits"),
	 IntFieldDisplay("Max", "Maximum Digit Count", 20, 1, 20, "digits")]
	public class ControlledDigitCount : ControlledSimpleIntProperty, IDigitCount {

		int IDigitCount.GetDigitCount() { return GetValue(); }
	}
}
