using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio.Audiometry;
using RALNOFEN.Audio.Envelopes;
using RALNOFEN.Audio.Filters;

namespace RALNOFEN.Audio
{
    /// <summary>The operations chained on streams.</summary>
    public static class StreamExtensions
    {
        [ThreadStatic] private static Random sharedRandom;
        private static Random SharedRandom => sharedRandom ??= new Random();

        /// <summary>Length in seconds (infinity for endless streams).</summary>
        public static double Duration(this IBGCStream stream) =>
            stream.ChannelSamples == int.MaxValue ? double.PositiveInfinity : stream.ChannelSamples / (double)stream.SamplingRate;

        /// <summary>All samples of a finite stream, interleaved.</summary>
        public static float[] Samples(this IBGCStream stream) => AudioMath.ReadAll(stream);

        /// <summary>Reads the stream once into memory.</summary>
        public static IBGCStream Cache(this IBGCStream stream) =>
            new SimpleAudioClip(AudioMath.ReadAll(stream), stream.Channels, stream.SamplingRate);

        public static IBGCStream Scale(this IBGCStream stream, double factor) => new NormalizerFilter(stream, Enumerable.Repeat(factor, stream.Channels).ToArray());

        public static IBGCStream Scale(this IBGCStream stream, double leftFactor, double rightFactor) => new NormalizerFilter(stream, leftFactor, rightFactor);

        /// <summary>Presents the stream at levelDB (dB SPL): the loudest channel gets that level, the others keep their ratio.</summary>
        public static IBGCStream Normalize(this IBGCStream stream, double levelDB, bool safetyLimit = true)
        {
            double maxRMS = stream.GetChannelRMS().Max();
            if (maxRMS <= 0) return stream;
            double target = AudiometricCalibration.LevelToRMS(AudiometricCalibration.LimitLevel(levelDB, safetyLimit));
            return stream.Scale(target / maxRMS);
        }

        /// <summary>Dichotic presentation: left and right channels at their own levels (dB SPL). A mono stream is made stereo first.</summary>
        public static IBGCStream Normalize(this IBGCStream stream, double[] levelsDB, bool safetyLimit = true)
        {
            if (levelsDB == null || levelsDB.Length == 0) return stream;
            if (levelsDB.Length == 1) return stream.Normalize(levelsDB[0], safetyLimit);
            if (stream.Channels == 1) stream = stream.UpChannel(2);
            double[] rms = stream.GetChannelRMS().ToArray();
            double[] factors = new double[stream.Channels];
            for (int c = 0; c < factors.Length; c++)
            {
                double level = AudiometricCalibration.LimitLevel(levelsDB[Math.Min(c, levelsDB.Length - 1)], safetyLimit);
                factors[c] = rms[c] > 0 ? AudiometricCalibration.LevelToRMS(level) / rms[c] : 0.0;
            }
            return new NormalizerFilter(stream, factors);
        }

        public static IBGCStream Normalize(this IBGCStream stream, (double left, double right) levelsDB, bool safetyLimit = true) =>
            stream.Normalize(new[] { levelsDB.left, levelsDB.right }, safetyLimit);

        /// <summary>Scales the stream so its loudest channel has the given RMS (1/128 by default).</summary>
        public static IBGCStream StandardizeRMS(this IBGCStream stream, double rms = 1.0 / 128)
        {
            double maxRMS = stream.GetChannelRMS().Max();
            return maxRMS <= 0 ? stream : stream.Scale(rms / maxRMS);
        }

        /// <summary>Onset and offset ramps of smoothingSamples frames each.</summary>
        public static IBGCStream Window(this IBGCStream stream, Windowing.Function function, int smoothingSamples)
        {
            int length = stream.ChannelSamples;
            int ramp = length == int.MaxValue ? smoothingSamples : Math.Min(smoothingSamples, length / 2);
            // Windowing does not recalculate the RMS: the stream keeps reporting its input's.
            return MaintainRMS(stream, new GainFunctionFilter(stream, frame =>
                Windowing.Onset(function, frame, ramp) *
                (length == int.MaxValue ? 1.0 : Windowing.Onset(function, length - 1 - frame, ramp))), TransformRMSBehavior.Passthrough);
        }

        public static IBGCStream Window(this IBGCStream stream, double smoothingDuration, Windowing.Function function = Windowing.Function.Hamming) =>
            stream.Window(function, (int)(smoothingDuration * stream.SamplingRate));

        /// <summary>Silence of preSamples frames before and postSamples frames after the stream.</summary>
        public static IBGCStream Center(this IBGCStream stream, int preSamples, int postSamples) =>
            MaintainRMS(stream, new StreamPadder(stream, preSamples, postSamples), TransformRMSBehavior.Passthrough);

        public static IBGCStream Center(this IBGCStream stream, int totalSamples)
        {
            int pad = Math.Max(0, totalSamples - stream.ChannelSamples);
            return stream.Center(pad / 2, pad - pad / 2);
        }

        /// <summary>
        /// The first duration seconds (after offset frames, or from a random start when
        /// randomStart is set).
        /// </summary>
        public static IBGCStream Truncate(this IBGCStream stream, double duration, bool randomStart = false, int offset = 0,
            TransformRMSBehavior rmsBehavior = TransformRMSBehavior.Passthrough, Random randomizer = null)
        {
            int length = (int)Math.Round(duration * stream.SamplingRate);
            int start = offset;
            if (randomStart && stream.ChannelSamples != int.MaxValue)
                start = (randomizer ?? SharedRandom).Next(0, Math.Max(1, stream.ChannelSamples - length + 1));
            else if (randomStart)
                start = (randomizer ?? SharedRandom).Next(0, (int)stream.SamplingRate);
            return MaintainRMS(stream, new StreamWindow(stream, start, length), rmsBehavior);
        }

        public static IBGCStream UpChannel(this IBGCStream stream, int channels = 2)
        {
            if (stream.Channels == channels) return stream;
            if (stream.Channels != 1)
                throw new ArgumentException($"UpChannel expects a mono stream, got {stream.Channels} channels.");
            return new ChannelMapFilter(stream, new int[channels]);
        }

        /// <summary>A stereo stream unchanged, a mono stream duplicated into both ears.</summary>
        public static IBGCStream SafeStereoUpChannel(this IBGCStream stream) =>
            stream.Channels == 2 ? stream : stream.UpChannel(2);

        /// <summary>A mono stream made stereo with the signal only in the given ear (both ears for Both/Mono).</summary>
        public static IBGCStream SelectiveUpChannel(this IBGCStream stream, AudioChannel channel)
        {
            if (stream.Channels != 1)
                throw new ArgumentException($"SelectiveUpChannel expects a mono stream, got {stream.Channels} channels.");
            switch (channel)
            {
                case AudioChannel.Left: return new ChannelMapFilter(stream, 0, -1);
                case AudioChannel.Right: return new ChannelMapFilter(stream, -1, 0);
                default: return new ChannelMapFilter(stream, 0, 0);
            }
        }

        public static IBGCStream IsolateChannel(this IBGCStream stream, int channel)
        {
            if (channel < 0 || channel >= stream.Channels)
                throw new ArgumentOutOfRangeException(nameof(channel), $"Channel {channel} of a {stream.Channels}-channel stream.");
            return new ChannelMapFilter(stream, channel);
        }

        public static IBGCStream PadTo(this IBGCStream stream, double duration, StreamPadder.StimulusPlacement placement,
            TransformRMSBehavior rmsBehavior = TransformRMSBehavior.Passthrough) =>
            MaintainRMS(stream, new StreamPadder(stream, duration, placement), rmsBehavior);

        public static IBGCStream PadBy(this IBGCStream stream, double leadingDuration, double trailingDuration,
            TransformRMSBehavior rmsBehavior = TransformRMSBehavior.Passthrough) =>
            MaintainRMS(stream, new StreamPadder(stream,
                (int)Math.Round(leadingDuration * stream.SamplingRate), (int)Math.Round(trailingDuration * stream.SamplingRate)), rmsBehavior);

        public static IBGCStream Loop(this IBGCStream stream) => new StreamLooper(stream);

        public static IBGCStream AddWith(this IBGCStream stream, IBGCStream other) => new StreamAdder(stream, other);

        /// <summary>Multiplies by the envelope; the result ends where the envelope or the stream ends.</summary>
        public static IBGCStream ApplyEnvelope(this IBGCStream stream, IBGCEnvelopeStream envelope)
        {
            IBGCStream result = new GainFunctionFilter(stream, envelope.Gain);
            if (envelope.Samples < stream.ChannelSamples)
                result = new StreamWindow(result, 0, envelope.Samples);
            // Like windowing, an envelope keeps the RMS of the stream it shapes.
            return MaintainRMS(stream, result, TransformRMSBehavior.Passthrough);
        }

        public static IBGCStream OverridePresentationConstraints(this IBGCStream stream,
            AudiometricCalibration.CalibrationSet calibrationSet, double frequency) =>
            new PresentationConstraintsFilter(stream, new PresentationConstraints(calibrationSet, frequency));

        public static IBGCStream BiQuadLowpassFilter(this IBGCStream stream, double criticalFrequency, double qFactor = 0.70710678,
            TransformRMSBehavior rmsBehavior = TransformRMSBehavior.Passthrough) =>
            MaintainRMS(stream, BiQuadFilter.Create(stream, "lowpass", criticalFrequency, qFactor), rmsBehavior);

        public static IBGCStream BiQuadHighpassFilter(this IBGCStream stream, double criticalFrequency, double qFactor = 0.70710678,
            TransformRMSBehavior rmsBehavior = TransformRMSBehavior.Passthrough) =>
            MaintainRMS(stream, BiQuadFilter.Create(stream, "highpass", criticalFrequency, qFactor), rmsBehavior);

        public static IBGCStream BiQuadBandpassFilter(this IBGCStream stream, double centralFrequency, double qFactor = 0.70710678,
            TransformRMSBehavior rmsBehavior = TransformRMSBehavior.Passthrough) =>
            MaintainRMS(stream, BiQuadFilter.Create(stream, "bandpass", centralFrequency, qFactor), rmsBehavior);

        public static IBGCStream BiQuadNotchFilter(this IBGCStream stream, double criticalFrequency, double qFactor = 0.70710678,
            TransformRMSBehavior rmsBehavior = TransformRMSBehavior.Passthrough) =>
            MaintainRMS(stream, BiQuadFilter.Create(stream, "notch", criticalFrequency, qFactor), rmsBehavior);

        /// <summary>FIR filtering of each channel by the coefficients (direct convolution, same length as the input).</summary>
        public static IBGCStream Convolve(this IBGCStream stream, double[] coefficients)
        {
            float[] input = AudioMath.ReadAll(stream);
            int ch = stream.Channels, frames = input.Length / ch;
            float[] output = new float[input.Length];
            for (int c = 0; c < ch; c++)
                for (int n = 0; n < frames; n++)
                {
                    double acc = 0;
                    for (int k = 0; k < coefficients.Length && k <= n; k++)
                        acc += coefficients[k] * input[(n - k) * ch + c];
                    output[n * ch + c] = (float)acc;
                }
            return new SimpleAudioClip(output, ch, stream.SamplingRate);
        }

        public static IBGCStream Convolve(this IBGCStream stream, float[] coefficients) =>
            stream.Convolve(coefficients.Select(x => (double)x).ToArray());

        /// <summary>
        /// A segment of duration seconds (from a random start, or from offset frames), with an
        /// onset ramp of startSkirt frames shaped by startFunction and an offset ramp of endSkirt
        /// frames shaped by endFunction.
        /// </summary>
        public static IBGCStream Segmentor(this IBGCStream stream, Windowing.Function startFunction, Windowing.Function endFunction,
            bool randomStart, int offset, double duration, int startSkirt, int endSkirt, Random randomizer = null)
        {
            IBGCStream segment = stream.Truncate(duration, randomStart, offset, TransformRMSBehavior.Passthrough, randomizer);
            int length = segment.ChannelSamples;
            return new GainFunctionFilter(segment, frame =>
                Windowing.Onset(startFunction, frame, startSkirt) * Windowing.Onset(endFunction, length - 1 - frame, endSkirt));
        }

        /// <summary>
        /// Places a mono source at an azimuth (degrees, positive to the right) and returns
        /// stereo. No HRTF data ships with this build, so a simple spherical-head model is used:
        /// Woodworth's interaural time difference and a broadband level difference of up to 10
        /// dB. hrtfPath is accepted for callers that name an HRTF set.
        /// </summary>
        public static IBGCStream Spatialize(this IBGCStream stream, double angle, string hrtfPath = null)
        {
            if (stream.Channels != 1)
                throw new ArgumentException($"Spatialize expects a mono stream, got {stream.Channels} channels.");
            const double headRadius = 0.0875, speedOfSound = 343.0, maxILD = 10.0;
            double theta = angle * Math.PI / 180.0;
            double lateral = Math.Sin(theta);
            double itd = headRadius / speedOfSound * (Math.Asin(Math.Abs(lateral)) + Math.Abs(lateral));
            int delay = (int)Math.Round(itd * stream.SamplingRate);
            double farGain = Math.Pow(10, -maxILD * Math.Abs(lateral) / 20.0);
            float[] mono = AudioMath.ReadAll(stream);
            int frames = mono.Length + delay;
            float[] stereo = new float[frames * 2];
            int near = lateral >= 0 ? 1 : 0, far = 1 - near;
            for (int i = 0; i < mono.Length; i++)
            {
                stereo[i * 2 + near] = mono[i];
                stereo[(i + delay) * 2 + far] = (float)(mono[i] * farGain);
            }
            // Level regulation after spatialization scales by the pre-spatialization RMS.
            return MaintainRMS(stream, new SimpleAudioClip(stereo, 2, stream.SamplingRate), TransformRMSBehavior.Passthrough);
        }

        /// <summary>
        /// Noise vocoder: short-time spectra (Hann frames of fftSize, hop fftSize/overlapRatio)
        /// keep each band's energy between lowerBound and upperBound (bandCount log-spaced bands)
        /// but get random phases, so the band envelopes carry over onto noise.
        /// </summary>
        public static IBGCStream NoiseVocode(this IBGCStream stream, double lowerBound, double upperBound, int bandCount,
            int fftSize, int overlapRatio, TransformRMSBehavior rmsBehavior, Random randomizer)
        {
            randomizer ??= SharedRandom;
            float[] input = AudioMath.ReadAll(stream);
            float rate = stream.SamplingRate;
            fftSize = Math.Max(16, AudioMath.NextPowerOfTwo(fftSize));
            int hop = Math.Max(1, fftSize / Math.Max(1, overlapRatio));
            double[] edges = Enumerable.Range(0, bandCount + 1)
                .Select(b => lowerBound * Math.Pow(upperBound / lowerBound, b / (double)bandCount)).ToArray();
            int[] bandOf = new int[fftSize / 2 + 1];
            for (int k = 0; k <= fftSize / 2; k++)
            {
                double f = k * rate / fftSize;
                bandOf[k] = -1;
                for (int b = 0; b < bandCount; b++)
                    if (f >= edges[b] && f < edges[b + 1]) { bandOf[k] = b; break; }
            }
            double[] window = Enumerable.Range(0, fftSize).Select(i => Windowing.Value(Windowing.Function.Hann, i, fftSize)).ToArray();
            double[] output = new double[input.Length + fftSize];
            double[] norm = new double[input.Length + fftSize];
            double[] re = new double[fftSize], im = new double[fftSize];
            double[] energy = new double[bandCount];
            int[] count = new int[bandCount];
            for (int start = -fftSize + hop; start < input.Length; start += hop)
            {
                for (int i = 0; i < fftSize; i++)
                {
                    int n = start + i;
                    re[i] = n >= 0 && n < input.Length ? input[n] * window[i] : 0.0;
                    im[i] = 0.0;
                }
                AudioMath.FFT(re, im, false);
                Array.Clear(energy, 0, bandCount);
                Array.Clear(count, 0, bandCount);
                for (int k = 0; k <= fftSize / 2; k++)
                    if (bandOf[k] >= 0) { energy[bandOf[k]] += re[k] * re[k] + im[k] * im[k]; count[bandOf[k]]++; }
                for (int k = 0; k <= fftSize / 2; k++)
                {
                    int b = bandOf[k];
                    double mag = b >= 0 && count[b] > 0 ? Math.Sqrt(energy[b] / count[b]) : 0.0;
                    double phase = 2 * Math.PI * randomizer.NextDouble();
                    re[k] = mag * Math.Cos(phase);
                    im[k] = k == 0 || k == fftSize / 2 ? 0.0 : mag * Math.Sin(phase);
                    if (k > 0 && k < fftSize / 2) { re[fftSize - k] = re[k]; im[fftSize - k] = -im[k]; }
                }
                AudioMath.FFT(re, im, true);
                for (int i = 0; i < fftSize; i++)
                {
                    int n = start + i;
                    if (n < 0 || n >= output.Length) continue;
                    output[n] += re[i] / fftSize * window[i];
                    norm[n] += window[i] * window[i];
                }
            }
            float[] result = new float[input.Length];
            for (int n = 0; n < result.Length; n++)
                result[n] = norm[n] > 1e-9 ? (float)(output[n] / norm[n]) : 0f;
            return MaintainRMS(stream, new SimpleAudioClip(result, 1, rate), rmsBehavior);
        }

        /// <summary>
        /// Carlile and Corkhill (2015) shuffle: the (mono) stream is split into bands between
        /// consecutive frequency bounds, each band's signal is cyclically rotated in time by a
        /// random offset, and the bands are summed again.
        /// </summary>
        public static IBGCStream CarlileShuffle(this IBGCStream stream, IEnumerable<double> frequencyBounds,
            TransformRMSBehavior rmsBehavior, Random randomizer)
        {
            randomizer ??= SharedRandom;
            float[] input = AudioMath.ReadAll(stream);
            int length = input.Length;
            float rate = stream.SamplingRate;
            int n = AudioMath.NextPowerOfTwo(Math.Max(2, length));
            double[] specRe = new double[n], specIm = new double[n];
            for (int i = 0; i < length; i++) specRe[i] = input[i];
            AudioMath.FFT(specRe, specIm, false);
            double[] bounds = frequencyBounds.ToArray();
            double[] output = new double[length];
            double[] re = new double[n], im = new double[n];
            for (int b = 0; b + 1 < bounds.Length; b++)
            {
                int lo = Math.Max(1, (int)Math.Ceiling(bounds[b] * n / rate));
                int hi = Math.Min(n / 2 - 1, (int)Math.Ceiling(bounds[b + 1] * n / rate) - 1);
                if (hi < lo) continue;
                Array.Clear(re, 0, n);
                Array.Clear(im, 0, n);
                for (int k = lo; k <= hi; k++)
                {
                    re[k] = specRe[k]; im[k] = specIm[k];
                    re[n - k] = specRe[n - k]; im[n - k] = specIm[n - k];
                }
                AudioMath.FFT(re, im, true);
                int shift = length == 0 ? 0 : randomizer.Next(length);
                for (int i = 0; i < length; i++)
                    output[(i + shift) % length] += re[i] / n;
            }
            float[] result = output.Select(x => (float)x).ToArray();
            return MaintainRMS(stream, new SimpleAudioClip(result, 1, rate), rmsBehavior);
        }

        /// <summary>The output, reporting the input's RMS unless the behavior asks to recalculate it.</summary>
        private static IBGCStream MaintainRMS(IBGCStream input, IBGCStream output, TransformRMSBehavior rmsBehavior) =>
            rmsBehavior == TransformRMSBehavior.Recalculate ? output : new RMSPassthroughFilter(output, input.GetChannelRMS());
    }
}
