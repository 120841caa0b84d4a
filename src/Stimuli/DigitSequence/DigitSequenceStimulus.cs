/*
 * Configures a digit sequence stimulus from a digit count, an inter-digit interval and a
 * duplication flag, and renders it with DigitSequenceRenderer.
 */
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.DigitSequence {
	[PropertyChoiceTitle("Digit Sequence", ""),
	 BoolDisplay("MinimizeDuplication", "Minimize Duplication", true)]
	public class DigitSequenceStimulus : StimulusBase {

		/// <summary>
		/// Whichever choice is set is read through GetDigitCount each time a sequence is built.
		/// </summary>
		[AppendSelection(typeof(FixedDigitCount), typeof(RovingDigitCount), typeof(ControlledDigitCount))]
		public IDigitCount DigitCount { get; set; }

		[AppendSelection(typeof(FixedInterDigitInterval), typeof(RovingInterDigitInterval))]
		public IInterDigitInterval InterDigitInterval { get; set; }

		[DisplayInputField("MinimizeDuplication")]
		public bool MinimizeDuplication { get; set; }

		public override SoundBase ConstructSound() {
			return new DigitSequenceRenderer(this);
		}

		/// <summary>
		/// Required modules count as present when either language's digit archive has a folder
		/// path.
		/// </summary>
		public override bool GetHasRequiredModules() =>
			DigitSequenceLibrary.Instance.GetDigitsAvailable(AVDAT.AVDATLanguage.English) ||
			DigitSequenceLibrary.Instance.GetDigitsAvailable(AVDAT.AVDATLanguage.Spanish);
	}
}
