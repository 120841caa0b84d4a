/*
 * Places modulation in one chosen ear and either a reference tone or silence in the other, with
 * the ear choices limited to left and right.
 */
using System.Collections.Generic;

using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.FM {
	[PropertyChoiceTitle("Fixed Lateralization", ""),
	 EnumDropdownDisplay("ModulationLateralization", "Modulation Lateralization", 0, "GetModulationLatChoices"),
	 EnumDropdownDisplay("Contralateral", "Contralateral Presentation", 0, "GetModulationContraLatChoices")]
	public class OneEarFixedModulation : StimulusPropertyGroup, IModulationPresentation {
		[DisplayInputField("ModulationLateralization")]
		public AudioChannel TargetChannel { get; set; }

		[DisplayInputField("Contralateral")]
		public FMOtherEar OtherEar { get; set; }

		/// <summary>
		/// Only left and right are offered, because the chosen channel's value serves as an array
		/// index in GetBehavior.
		/// </summary>
		public static List<ValueNamePair> GetModulationLatChoices() {
			return new List<ValueNamePair>() {
				new ValueNamePair((int)RALNOFEN.Audio.AudioChannel.Left, ((RALNOFEN.Audio.AudioChannel)RALNOFEN.Audio.AudioChannel.Left).ToPresentationName()),
				new ValueNamePair((int)RALNOFEN.Audio.AudioChannel.Right, ((RALNOFEN.Audio.AudioChannel)RALNOFEN.Audio.AudioChannel.Right).ToPresentationName()),
			};
		}

		public static List<ValueNamePair> GetModulationContraLatChoices() {
			return new List<ValueNamePair>() {
				new ValueNamePair((int)FMOtherEar.Reference, FMOtherEar.Reference.ToDisplayName()),
				new ValueNamePair((int)FMOtherEar.Silence, FMOtherEar.Silence.ToDisplayName())
			};
		}

		/// <summary>
		/// The channel's integer value indexes the two-element result, and the other ear is 1 minus
		/// it, so index 1 leaves index 0 for the opposite ear. Any choice other than Silence gives
		/// Reference.
		/// </summary>
		FMBehavior[] IModulationPresentation.GetBehavior() {
			FMBehavior[] ret = new FMBehavior[2];
			int ear = (int)TargetChannel;
			int other = 1 - ear;
			ret[ear] = FMBehavior.Modulated;
			ret[other] = OtherEar == FMOtherEar.Silence ? FMBehavior.Silence : FMBehavior.Reference;
			return ret;
		}
	}
}
