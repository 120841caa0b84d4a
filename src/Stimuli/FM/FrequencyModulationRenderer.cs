/*
 * Synthesizes a two-channel frequency-modulated tone by summing each carrier from the stimulus's
 * distribution into an interleaved buffer. Each channel's phase offset follows a cosine at the
 * modulation rate. Per-channel behaviors from the modulation presentation select silence, the
 * reference settings, or the target settings in normal or inverted direction. buildUpDown renders
 * a 300 Hz example with hard-coded rate and range in place of the stimulus settings.
 */
using UnityEngine;
using System;

using RALNOFEN;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.FM {
	public class FrequencyModulationRenderer : SoundBase {
		private FrequencyModulationStimulus Stimulus => stimBase as FrequencyModulationStimulus;

		public FrequencyModulationRenderer(FrequencyModulationStimulus stimulus) : base(stimulus) { }

		protected override IBGCStream BuildBuffer(bool target, int index) {
			double stimulusDuration = Stimulus.StimulusDuration.GetStimulusDuration(target);
			// Interleaved sample count: at 44100 Hz and 0.5 s, floor(22051) = 22051 frames, times
			// Channels (2 gives 44102).
			int length = (int)Math.Floor(Stimulus.SamplingRate * stimulusDuration + 1) * Stimulus.Channels;
			float[] signal = new float[length];
			FMBehavior[] modBehavior = Stimulus.ModulationPresentation.GetBehavior();
			double fmRate = Stimulus.FrequencyModulationRate.GetFrequencyModulationRate(false);
			double fmRateTarget = Stimulus.FrequencyModulationRate.GetFrequencyModulationRate(true);
			double fmRange = Stimulus.FrequencyModulationRange.GetFrequencyModulationRange(false);
			double fmRangeTarget = Stimulus.FrequencyModulationRange.GetFrequencyModulationRange(true);
			// A zero rate would divide by zero in range/rate below, so it becomes 1 with range 0,
			// which leaves the carrier unmodulated.
			if(fmRate == 0) {
				fmRate = 1;
				fmRange = 0;
			}
			if(fmRateTarget == 0) {
				fmRateTarget = 1;
				fmRangeTarget = 0;
			}
			double[] amp = new double[2];
			double[] phi = new double[2];
			double[] k = new double[2];
			for(int i = 0; i < 2; i++) {
				amp[i] = 1;
				phi[i] = 0;
				k[i] = 0;
				// On non-target trials, modulated channels take the reference values. Target
				// trials use the target values, negated for the inverse case. An unexpected
				// behavior is logged and leaves amplitude 1 with no modulation.
				switch(modBehavior[i]) {
				case FMBehavior.Silence:
					amp[i] = 0;
					break;
				case FMBehavior.Reference:
					phi[i] = fmRange / fmRate;
					k[i] = 2 * Math.PI * fmRate;
					break;
				case FMBehavior.Modulated:
					if(!target) goto case FMBehavior.Reference;
					phi[i] = fmRangeTarget / fmRateTarget;
					k[i] = 2 * Math.PI * fmRateTarget;
					break;
				case FMBehavior.InverseModulated:
					if(!target) goto case FMBehavior.Reference;
					phi[i] = -fmRangeTarget / fmRateTarget;
					k[i] = 2 * Math.PI * fmRateTarget;
					break;
				default:
					Debug.LogError(string.Format("Unexpected FMBehavior: {0}", modBehavior[i]));
					break;
				}
			}
			foreach(ComplexCarrierTone tone in Stimulus.CarrierDistribution.GetCarrierTones(target)) {
				double omega = 2 * Math.PI * tone.frequency;
				for(int i = 0; i < length; i += 2) {
					// i counts interleaved samples, so t = i / (2 × rate) is the frame time in
					// seconds.
					double t = (double)i / (Stimulus.SamplingRate * 2f);
					for(int j = 0; j < 2; j++) {
						// Phase is ωt + (range/rate)(1 − cos 2π·rate·t). Its derivative swings the
						// frequency ±range Hz at the modulation rate: a 1000 Hz carrier with range
						// 20 moves between 980 and 1020 Hz. It starts at the carrier frequency
						// because the cosine term is zero at t = 0.
						signal[i + j] += (float)(amp[j] * tone.amplitude.RealRotation(omega * t + phi[j] * (1 - Math.Cos(k[j] * t))));
					}
				}
			}
			return new SimpleAudioClip(signal, 2);
		}

		public IBGCStream buildUpDown(bool up) {

			// Fixed length of 76802 interleaved samples, i.e. 38401 frames; its duration depends
			// on the stimulus sampling rate.
			int length = 76802;
			float[] signal = new float[length];
			IStandardBehavior<double> standardBehavior = new MirroredStandardBehavior<double>();
			IFrequencyModulationRate fmRate = new FixedFrequencyModulationRate() { Value = 500, StandardBehavior = standardBehavior };
			IFrequencyModulationRange fmRange = new FixedFrequencyModulationRange() { Value = 500, StandardBehavior = standardBehavior };
			double fmRateTemp = fmRate.GetFrequencyModulationRate(false);
			double fmRangeTemp = fmRange.GetFrequencyModulationRange(false);
			if (fmRateTemp == 0) {
				fmRateTemp = 1;
				fmRangeTemp = 0;
			}
			double[] amp = new double[2];
			double[] phi = new double[2];
			double[] k = new double[2];
			for(int i = 0; i < 2; i++) {
				amp[i] = 1;
				phi[i] = fmRangeTemp / fmRateTemp;
				k[i] = 2 * Math.PI * fmRateTemp;
			}
			foreach(ComplexCarrierTone tone in ((ICarrierDistribution)new FixedSingleToneCarrierDistribution() { Value = 300 }).GetCarrierTones(false)) {
				double omega = 2 * Math.PI * tone.frequency;
				for(int i = 0; i < length; i += 2) {
					double t = (double)i / (Stimulus.SamplingRate * 2f);
					for(int j = 0; j < 2; j++) {
						signal[i + j] += (float)(amp[j] * tone.amplitude.RealRotation(omega * t + phi[j] * (1 - Math.Cos(k[j] * t))));
					}
				}
			}
			return new SimpleAudioClip(signal, 2).Normalize(90, false);
		}
	}
}
