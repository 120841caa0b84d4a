using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Audio.Synthesis
{
    /// <summary>
    /// Builds a mono tone complex in the frequency domain: each carrier's complex amplitude is
    /// placed on the nearest bin of a power-of-two spectrum (the buffer covering duration) and one
    /// inverse FFT gives the signal, which is then cut to duration.
    /// </summary>
    public class SingleFrequencyDomainToneComposer : BGCStream
    {
        private readonly IEnumerable<ComplexCarrierTone> carriers;
        private readonly double duration;
        private readonly float samplingRate;
        private SimpleAudioClip rendered;

        public SingleFrequencyDomainToneComposer(IEnumerable<ComplexCarrierTone> carriers, double duration, float samplingRate = 44100f)
        {
            this.carriers = carriers;
            this.duration = duration;
            this.samplingRate = samplingRate;
        }

        private SimpleAudioClip Rendered => rendered ??= Render();

        private SimpleAudioClip Render()
        {
            int length = (int)Math.Ceiling(duration * samplingRate);
            int n = AudioMath.NextPowerOfTwo(Math.Max(2, length));
            double[] re = new double[n], im = new double[n];
            foreach (var carrier in carriers)
            {
                int k = (int)Math.Round(carrier.frequency * n / samplingRate);
                if (k <= 0 || k >= n / 2) continue;
                // a cos(wt + phi) = (A e^{i phi} e^{iwt} + conj) / 2, unscaled inverse FFT sums n/... bins
                re[k] += carrier.amplitude.Real / 2;
                im[k] += carrier.amplitude.Imaginary / 2;
                re[n - k] += carrier.amplitude.Real / 2;
                im[n - k] -= carrier.amplitude.Imaginary / 2;
            }
            AudioMath.FFT(re, im, true);
            float[] samples = new float[length];
            for (int i = 0; i < length; i++) samples[i] = (float)re[i];
            return new SimpleAudioClip(samples, 1, samplingRate);
        }

        /// <summary>Factor per channel that brings the composed signal to the given RMS.</summary>
        public IEnumerable<double> CalculateNormalizationFactor(double targetRMS) =>
            GetChannelRMS().Select(rms => rms > 0 ? targetRMS / rms : 0.0);

        public override int Channels => 1;
        public override int TotalSamples => Rendered.TotalSamples;
        public override int ChannelSamples => Rendered.ChannelSamples;
        public override float SamplingRate => samplingRate;
        public override int Read(float[] data, int offset, int count) => Rendered.Read(data, offset, count);
        public override void Reset() => Rendered.Reset();
        public override void Seek(int position) => Rendered.Seek(position);
        public override IEnumerable<double> GetChannelRMS() => Rendered.GetChannelRMS();
    }
}
