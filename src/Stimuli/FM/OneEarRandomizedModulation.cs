/*
 * Places modulation in a randomly chosen ear, drawing 0 or 1 as the channel, and gives the
 * opposite ear a reference tone or silence. GenerationFrequency decides where the drawn channel is
 * kept: per thread, in a shared field, or redrawn on every read. InitiatePhase triggers the draws,
 * so GetBehavior reflects the latest draw for the configured phase.
 */
using System.Collections.Generic;
using System.Threading;

using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Interfaces;

namespace Stimuli.FM {
	[PropertyChoiceTitle("Randomized Lateralization", ""),
	 EnumDropdownDisplay("Contralateral", "Contralateral Presentation", 0, "GetModulationContraLatChoices"),
	 EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 2, "GenFreq123")]
	public class OneEarRandomizedModulation : RandomizingStimulusPropertyGroup, IModulationPresentation {
		[DisplayInputField("GenerationFrequency")]
		public GenerationPhase GenerationFrequency { get; set; }

		[DisplayInputField("Contralateral")]
		public FMOtherEar OtherEar { get; set; }

		/// <summary>
		/// Holds the draw per thread for BeforeStimulusUse; a thread that never drew reads Mono.
		/// </summary>
		private ThreadLocal<AudioChannel> _threadLocalAudioChannel = new ThreadLocal<AudioChannel>(() => AudioChannel.Mono);
		private AudioChannel _audioChannel;
		private AudioChannel AudioChannel {
			get {
				switch (GenerationFrequency) {
				case GenerationPhase.ImmediatelyAfterStimulusCreation:
					// Every read redraws here; GetBehavior reads the property only once, so its
					// two entries stay consistent.
					return GetRandomValue();
				case GenerationPhase.BeforeStimulusUse:
					return _threadLocalAudioChannel.Value;
				case GenerationPhase.UponStimulusUse:
				case GenerationPhase.OncePerExperienceBlockInstance:
					return _audioChannel;
				default:
					UnityEngine.Debug.LogError(string.Format("Unexpected GenerationPhase: {0}", GenerationFrequency));
					return _audioChannel;
				}
			}
			set {
				switch (GenerationFrequency) {
				case GenerationPhase.BeforeStimulusUse:
					_threadLocalAudioChannel.Value = value;
					break;
				case GenerationPhase.UponStimulusUse:
				case GenerationPhase.OncePerExperienceBlockInstance:
					_audioChannel = value;
					break;
				// Writes are dropped here because every read draws a fresh value.
				case GenerationPhase.ImmediatelyAfterStimulusCreation:
					break;
				default:
					UnityEngine.Debug.LogError(string.Format("Unexpected GenerationPhase: {0}", GenerationFrequency));
					_audioChannel = value;
					break;
				}
			}
		}

		private AudioChannel GetRandomValue() {
			// The upper bound is exclusive, so only channel values 0 and 1 are produced.
			return (AudioChannel)Randomizer.Next(0, 2);
		}

		public override void InitiatePhase(GenerationPhase phase) {
			switch(phase) {
			// A block instance always redraws, whatever GenerationFrequency is; the setter then
			// decides where, or whether, the value is stored.
			case GenerationPhase.OncePerExperienceBlockInstance:
				AudioChannel = GetRandomValue();
				break;
			case GenerationPhase.BeforeStimulusUse:
			case GenerationPhase.UponStimulusUse:
				// These two phases redraw only when they match the configured frequency.
				if(phase == GenerationFrequency) AudioChannel = GetRandomValue();
				break;
			case GenerationPhase.ImmediatelyAfterStimulusCreation:
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("Unexpected GenerationPhase: {0}", phase));
				break;
			}
		}

		public static List<ValueNamePair> GetModulationContraLatChoices() {
			return new List<ValueNamePair>() {
				new ValueNamePair((int)FMOtherEar.Reference, FMOtherEar.Reference.ToDisplayName()),
				new ValueNamePair((int)FMOtherEar.Silence, FMOtherEar.Silence.ToDisplayName())
			};
		}

		FMBehavior[] IModulationPresentation.GetBehavior() {
			FMBehavior[] ret = new FMBehavior[2];
			int ear = (int)AudioChannel;
			int other = 1 - ear;
			ret[ear] = FMBehavior.Modulated;
			ret[other] = OtherEar == FMOtherEar.Silence ? FMBehavior.Silence : FMBehavior.Reference;
			return ret;
		}
	}
}
