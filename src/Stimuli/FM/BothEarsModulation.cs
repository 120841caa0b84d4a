/*
 * Describes a binaural frequency modulation layout. It offers the inverted and diotic choices and
 * turns the chosen one into per-channel behaviors for the renderer.
 */
using System.Collections.Generic;
using UnityEngine;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;
using RALNOFEN.Audio;

namespace Stimuli.FM {
	[PropertyChoiceTitle("Binaural", ""),
	 EnumDropdownDisplay("FMBothBehavior", "Binaural Presentation", 1, "GetModulationBothChoices")]
	public class BothEarsModulation : StimulusPropertyGroup, IModulationPresentation {
		[DisplayInputField("FMBothBehavior")]
		public FMBothEarsModulation FMBothBehavior { get; set; }

		public static List<ValueNamePair> GetModulationBothChoices() {
			return new List<ValueNamePair>() {
				new ValueNamePair((int)FMBothEarsModulation.Inverted, FMBothEarsModulation.Inverted.ToDisplayName()),
				new ValueNamePair((int)FMBothEarsModulation.Diotic, FMBothEarsModulation.Diotic.ToDisplayName())
			};
		}

		/// <summary>
		/// Returns one entry per channel: diotic modulates both channels alike, while inverted
		/// modulates the first channel and counter-modulates the second. Any other value is logged
		/// and gives null.
		/// </summary>
		FMBehavior[] IModulationPresentation.GetBehavior() {
			switch(FMBothBehavior) {
			case FMBothEarsModulation.Diotic:
				return new FMBehavior[2] { FMBehavior.Modulated, FMBehavior.Modulated };
			case FMBothEarsModulation.Inverted:
				return new FMBehavior[2] { FMBehavior.Modulated, FMBehavior.InverseModulated };
			default:
				Debug.LogError(string.Format("Unexpected FMBothEarsModulation: {0}", FMBothBehavior));
				break;
			}
			return null;
		}
	}
}
