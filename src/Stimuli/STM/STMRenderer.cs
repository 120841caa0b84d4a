using System;
using System.Linq;
using RALNOFEN.Audio;
using Stimuli.FM;

namespace Stimuli.STM
{
	/// <summary>
	/// Renders a moving ripple. Each carrier at log-frequency x (octaves above the lowest carrier)
	/// gets the gain of the ripple sin(2π(Ω x ∓ ω t)); with the minus sign the ripple's peaks climb
	/// in frequency over time (upward), with the plus sign they fall (downward).
	/// </summary>
	public class STMRenderer : SoundBase
	{
		private STMStimulus Stimulus => (STMStimulus)stimBase;

		public STMRenderer(STMStimulus stimulus) : base(stimulus) { }

		/// <summary>Target intervals ripple upward, standard ones downward.</summary>
		protected override IBGCStream BuildBuffer(bool target, int index) => Build(target, target);

		/// <summary>The ripple moving upward (upward true) or downward, with the stimulus's transforms applied.</summary>
		public IBGCStream BuildStream(bool upward)
		{
			IBGCStream stream = Build(true, upward);
			return Stimulus.TransformCollection != null ? Stimulus.TransformCollection.ApplyTransforms(stream, true) : stream;
		}

		private IBGCStream Build(bool target, bool upward)
		{
			double duration = Stimulus.StimulusDuration.GetStimulusDuration(target);
			int frames = (int)Math.Floor(Stimulus.SamplingRate * duration + 1);
			double temporalRate = Stimulus.TemporalModulationRate.GetTemporalModulationRate(target);
			double spectralRate = Stimulus.SpectralModulationRate.GetSpectralModulationRate(target);
			var tones = Stimulus.CarrierDistribution.GetCarrierTones(target).ToList();
			double lowest = tones.Count > 0 ? tones.Min(x => x.frequency) : 1;

			// sin(a ∓ b t) = sin a cos bt ∓ cos a sin bt, with the time terms computed once.
			double direction = upward ? -1 : 1;
			var sinTime = new double[frames];
			var cosTime = new double[frames];
			for (int i = 0; i < frames; i++)
			{
				double angle = 2 * Math.PI * temporalRate * i / Stimulus.SamplingRate;
				sinTime[i] = direction * Math.Sin(angle);
				cosTime[i] = Math.Cos(angle);
			}

			// The envelope depends on a carrier only through its ripple phase, so the carriers are
			// summed in groups of one 1/256 cycle of phase and each group's sum gets its envelope.
			const int groups = 256;
			var byGroup = tones.GroupBy(tone =>
			{
				double cycles = spectralRate * Math.Log(tone.frequency / lowest, 2);
				return (int)Math.Round((cycles - Math.Floor(cycles)) * groups) % groups;
			});
			var mono = new double[frames];
			var groupSum = new double[frames];
			foreach (var group in byGroup)
			{
				Array.Clear(groupSum, 0, frames);
				foreach (ComplexCarrierTone tone in group)
				{
					// cos and sin of the carrier's phase by rotation, one step a sample.
					double omega = 2 * Math.PI * tone.frequency / Stimulus.SamplingRate;
					double stepCos = Math.Cos(omega), stepSin = Math.Sin(omega);
					double cos = 1, sin = 0;
					for (int i = 0; i < frames; i++)
					{
						groupSum[i] += tone.amplitude.Real * cos - tone.amplitude.Imaginary * sin;
						double next = cos * stepCos - sin * stepSin;
						sin = sin * stepCos + cos * stepSin;
						cos = next;
					}
				}

				double spectralPhase = 2 * Math.PI * group.Key / groups;
				double sinSpectral = Math.Sin(spectralPhase);
				double cosSpectral = Math.Cos(spectralPhase);
				for (int i = 0; i < frames; i++)
				{
					double ripple = sinSpectral * cosTime[i] + cosSpectral * sinTime[i];
					mono[i] += Stimulus.ModulationDepth.GetEnvelope(ripple, target) * groupSum[i];
				}
			}

			var samples = new float[frames * 2];
			for (int i = 0; i < frames; i++)
			{
				samples[2 * i] = (float)mono[i];
				samples[2 * i + 1] = (float)mono[i];
			}
			return new SimpleAudioClip(samples, 2, Stimulus.SamplingRate);
		}
	}
}
