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

			var mono = new double[frames];
			foreach (ComplexCarrierTone tone in tones)
			{
				double spectralPhase = 2 * Math.PI * spectralRate * Math.Log(tone.frequency / lowest, 2);
				double sinSpectral = Math.Sin(spectralPhase);
				double cosSpectral = Math.Cos(spectralPhase);
				double omega = 2 * Math.PI * tone.frequency / Stimulus.SamplingRate;
				for (int i = 0; i < frames; i++)
				{
					double ripple = sinSpectral * cosTime[i] + cosSpectral * sinTime[i];
					mono[i] += Stimulus.ModulationDepth.GetEnvelope(ripple, target) * tone.amplitude.RealRotation(omega * i);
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
