/*
 * Builds a stimulus of randomly drawn spoken digits joined by silent gaps, keeping the drawn
 * sequence so a response can be checked against it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using RALNOFEN;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio.Synthesis;
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Experiment;
using RALNOFEN.Extensions;
using RALNOFEN.Parameters;

namespace Stimuli.DigitSequence {
	public class DigitSequenceRenderer : SoundBase {
		private DigitSequenceStimulus Stimulus => stimBase as DigitSequenceStimulus;

		/// <summary>
		/// Source of the drawn digits, filled in the constructor with 1 to 6, 8 and 9.
		/// </summary>
		private readonly DepletableBag<int> randomBag;
		private readonly List<int> sequence = new List<int>();
		public AVDAT.AVDATLanguage digitLanguage = AVDAT.AVDATLanguage.MAX;
		private int sequenceLength = -1;

		public DigitSequenceRenderer(DigitSequenceStimulus stimulus) : base(stimulus) {
			randomBag = new DepletableBag<int>(Randomizer);
			randomBag.Add(1);
			randomBag.Add(2);
			randomBag.Add(3);
			randomBag.Add(4);
			randomBag.Add(5);
			randomBag.Add(6);
			randomBag.Add(8);
			randomBag.Add(9);
			randomBag.AutoRefill = true;
		}

		public IEnumerable<int> GetSequence() => sequence;
		public int GetSequenceLength() => sequenceLength;

		/// <summary>
		/// Order matters: 1-2-3 does not match 3-2-1.
		/// </summary>
		public bool VerifyTarget(IEnumerable<int> sequence) =>
			this.sequence.SequenceEqual(sequence);

		protected override IBGCStream BuildBuffer(bool target, int index) {
			sequence.Clear();
			randomBag.Reset();

			sequenceLength = Stimulus.DigitCount.GetDigitCount();
			// Popping repeatedly without a reset keeps the draws distinct as far as the bag
			// allows. The shuffle runs only when the length exceeds the bag's Count after popping.
			// In the other branch, resetting after each pop makes every digit an independent draw,
			// so repeats are possible.
			if(Stimulus.MinimizeDuplication) {
				for(int i = 0; i < sequenceLength; i++) {
					sequence.Add(randomBag.PopNext());
				}
				if(sequenceLength > randomBag.Count)
					sequence.Shuffle(Randomizer);
			} else {
				for(int i = 0; i < sequenceLength; i++) {
					sequence.Add(randomBag.PopNext());
					randomBag.Reset();
				}
			}

			StreamConcatenator concatenator = new StreamConcatenator();
			for(int i = 0; i < sequence.Count; i++) {
				concatenator.AddStream(DigitSequenceLibrary.Instance.GetDigitClip(sequence[i], digitLanguage));
				if(i < sequence.Count - 1) {
					// The gap is in samples, e.g. 44100 Hz × 0.5 s = 22050. It goes only between
					// digits, and a zero gap adds nothing.
					int interDigitSilence = (int)Math.Round(Stimulus.SamplingRate * Stimulus.InterDigitInterval.GetDuration());
					if(interDigitSilence > 0)
						concatenator.AddStream(new SilenceStream(1, interDigitSilence));
				}
			}

			return concatenator;

		}
	}
}
