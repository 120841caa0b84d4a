/*
 * Supplies a digit count taken from the randomizing integer base, configured with bounds, a
 * central value, a roving radius and how often a new value is generated.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.DigitSequence {
	[IntFieldDisplay("LowerBound", "Digit Count Lower Bound", 2, 1, 20, "digits"),
	 IntFieldDisplay("UpperBound", "Digit Count Upper Bound", 4, 1, 20, "digits"),
	 IntFieldDisplay("CentralValue", "Digit Count Central Value", 1, 1, 20, "digits"),
	 IntFieldDisplay("RovingRadius", "Digit Count Roving Radius", 3, 0, 20, "digits"),
	 EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 2, "GenFreq23")]
	public class RovingDigitCount : RandomizingIntProperty, IDigitCount {

		int IDigitCount.GetDigitCount() => IntValue;
	}
}
