/*
 * Filters that each wrap one inner stream and change what it reads or reports: per-channel
 * scaling, channel remapping, frame-indexed gain, silence padding, windowing, looping, biquad
 * filtering, and fixed RMS or presentation constraints. Each Read pulls interleaved samples from
 * the inner stream, mostly straight into the caller's array, and edits them in place, so a chain
 * of filters is a pull pipeline driven from the outermost Read. Filters that count frames keep
 * that count in step with the inner stream through Reset and Seek, and the biquad clears its
 * history on both. Constraints pass through unless a filter overrides them, while RMS is measured
 * on the filter's own output unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio.Audiometry;

namespace RALNOFEN.Audio.Filters
{
    /// <summary>
    /// Scales each channel by its own factor. With a mono input and two factors the output is
    /// stereo (NormalizerMonoFilter does that explicitly).
    /// </summary>
    public class NormalizerFilter : BGCFilter
    {
        /// <summary>
        /// One factor per output channel; when the input has more channels than factors, the last
        /// factor covers the rest (the Math.Min index in Read).
        /// </summary>
        protected readonly double[] factors;
        /// <summary>
        /// Scratch for mono input in the widening path, grown only when a read needs more frames
        /// and reused afterwards.
        /// </summary>
        private float[] buffer = new float[0];

        public NormalizerFilter(IBGCStream stream, params double[] factors) : base(stream)
        {
            // A null or empty list becomes unity gain, so Read and GetChannelRMS always have at
            // least one factor to index.
            if (factors == null || factors.Length == 0) factors = new[] { 1.0 };
            this.factors = factors;
        }

        public NormalizerFilter(IBGCStream stream, double leftFactor, double rightFactor)
            : this(stream, new[] { leftFactor, rightFactor })
        {
        }

        /// <summary>
        /// Presents the stream at levelDB (dB SPL), read through the stream's presentation
        /// constraints and the given calibration source. Channels keep their level ratio; the
        /// loudest channel is set to the level.
        /// </summary>
        public NormalizerFilter(IBGCStream stream, double levelDB, Calibration.Source source)
            : this(stream, LevelFactors(stream, levelDB, source))
        {
        }

        /// <summary>
        /// Adds the first non-null constraint's calibration offset to levelDB, converts that to an
        /// RMS and divides by the loudest channel's RMS; every channel gets the same factor, so the
        /// ratios hold. Example: channel RMS 0.1 and 0.05 with a target RMS of 0.2 gives factor 2
        /// and channels at 0.2 and 0.1.
        /// </summary>
        private static double[] LevelFactors(IBGCStream stream, double levelDB, Calibration.Source source)
        {
            // Without any constraint the offset is 0 and levelDB is converted unchanged.
            var constraint = stream.GetPresentationConstraints().FirstOrDefault(c => c != null);
            double offset = constraint == null ? 0.0 :
                AudiometricCalibration.GetLevelOffset(constraint.CalibrationSet, constraint.Frequency, source);
            double maxRMS = stream.GetChannelRMS().Max();
            // A silent stream (loudest RMS 0) keeps factor 1 rather than dividing by zero.
            double factor = maxRMS > 0 ? AudiometricCalibration.LevelToRMS(levelDB + offset) / maxRMS : 1.0;
            return Enumerable.Repeat(factor, stream.Channels).ToArray();
        }

        /// <summary>
        /// Only a mono input is widened: mono with two factors reports 2 channels, while a stereo
        /// input reports 2 whatever the factor count.
        /// </summary>
        public override int Channels => Math.Max(stream.Channels, stream.Channels == 1 ? factors.Length : stream.Channels);

        public override int Read(float[] data, int offset, int count)
        {
            int outCh = Channels, inCh = stream.Channels;
            // Same width: samples are scaled in place, and i % inCh picks the channel of each
            // interleaved sample.
            if (outCh == inCh)
            {
                int got = stream.Read(data, offset, count);
                for (int i = 0; i < got; i++)
                    data[offset + i] = (float)(data[offset + i] * factors[Math.Min(i % inCh, factors.Length - 1)]);
                return got;
            }
            // mono to several channels
            int frames = count / outCh;
            // Example: count 1024 with 2 output channels reads 512 mono frames and writes each
            // frame to both slots with its own factor, returning 1024.
            if (buffer.Length < frames) buffer = new float[frames];
            int read = stream.Read(buffer, 0, frames);
            for (int f = 0; f < read; f++)
                for (int c = 0; c < outCh; c++)
                    data[offset + f * outCh + c] = (float)(buffer[f] * factors[c]);
            return read * outCh;
        }

        /// <summary>
        /// Derived from the inner RMS and the factors instead of measuring; the absolute factor is
        /// used because a negative factor flips polarity, not level. A mono inner RMS is reused for
        /// every widened channel.
        /// </summary>
        public override IEnumerable<double> GetChannelRMS()
        {
            var rms = stream.GetChannelRMS().ToArray();
            return Enumerable.Range(0, Channels).Select(c => rms[Math.Min(c, rms.Length - 1)] * Math.Abs(factors[Math.Min(c, factors.Length - 1)]));
        }
    }

    /// <summary>Turns a mono stream into stereo with a factor per ear.</summary>
    public class NormalizerMonoFilter : NormalizerFilter
    {
        public NormalizerMonoFilter(IBGCStream stream, double leftFactor, double rightFactor)
            : base(stream, new[] { leftFactor, rightFactor })
        {
            // Anything but mono is rejected, so the two factors always widen the input to stereo.
            if (stream.Channels != 1)
                throw new ArgumentException($"NormalizerMonoFilter expects a mono stream, got {stream.Channels} channels.");
        }
    }

    /// <summary>Maps input channels to output channels: each output channel reads one input channel, or is silent (-1).</summary>
    public class ChannelMapFilter : BGCFilter
    {
        /// <summary>
        /// One entry per output channel: the input channel it copies, or a negative value for
        /// silence.
        /// </summary>
        private readonly int[] map;
        private float[] buffer = new float[0];

        public ChannelMapFilter(IBGCStream stream, params int[] map) : base(stream)
        {
            this.map = map;
        }

        public override int Channels => map.Length;

        public override int Read(float[] data, int offset, int count)
        {
            int inCh = stream.Channels, outCh = map.Length;
            // The request is cut to whole output frames, and the same number of frames is pulled
            // from the inner stream at its own width.
            int frames = count / outCh;
            if (buffer.Length < frames * inCh) buffer = new float[frames * inCh];
            // The loop keeps reading because the inner stream may return fewer samples than asked;
            // it stops when a read returns nothing.
            int got = 0, r;
            while (got < frames * inCh && (r = stream.Read(buffer, got, frames * inCh - got)) > 0) got += r;
            // Trailing partial frames are dropped. Example: a stereo input with map {1, 0} swaps
            // the ears; 3 requested frames pull 6 inner samples.
            int readFrames = got / inCh;
            for (int f = 0; f < readFrames; f++)
                for (int c = 0; c < outCh; c++)
                    data[offset + f * outCh + c] = map[c] < 0 ? 0f : buffer[f * inCh + map[c]];
            return readFrames * outCh;
        }

        /// <summary>
        /// Constraints follow the map: a silent or out-of-range entry gets null, which LevelFactors
        /// skips when looking for a constraint.
        /// </summary>
        public override IEnumerable<PresentationConstraints> GetPresentationConstraints()
        {
            var inner = stream.GetPresentationConstraints().ToArray();
            return map.Select(m => m >= 0 && m < inner.Length ? inner[m] : null);
        }

        public override IEnumerable<double> GetChannelRMS()
        {
            var inner = stream.GetChannelRMS().ToArray();
            // A silent or out-of-range entry reports RMS 0.
            return map.Select(m => m >= 0 && m < inner.Length ? inner[m] : 0.0);
        }
    }

    /// <summary>Multiplies every sample by a gain that depends on the frame index (windows, envelopes).</summary>
    public class GainFunctionFilter : BGCFilter
    {
        /// <summary>
        /// Called with the absolute frame index, so each sample gets the same gain whatever read
        /// sizes the caller uses.
        /// </summary>
        private readonly Func<int, double> gain;
        /// <summary>
        /// Index of the next frame to be scaled, counted from the inner stream's start.
        /// </summary>
        private int frame;

        public GainFunctionFilter(IBGCStream stream, Func<int, double> gain) : base(stream)
        {
            this.gain = gain;
        }

        public override int Read(float[] data, int offset, int count)
        {
            int ch = stream.Channels;
            int got = stream.Read(data, offset, count);
            for (int i = 0; i < got; i++)
            {
                data[offset + i] = (float)(data[offset + i] * gain(frame));
                // The counter moves on only after every channel of a frame has used the same gain.
                if ((i + 1) % ch == 0) frame++;
            }
            return got;
        }

        /// <summary>
        /// Reset and Seek move the counter with the inner stream, so a window or envelope stays
        /// aligned after a rewind or jump.
        /// </summary>
        public override void Reset() { frame = 0; base.Reset(); }
        public override void Seek(int position) { frame = position; base.Seek(position); }
    }

    /// <summary>
    /// Reports a given RMS instead of measuring (the RMS of the stream a transform started from);
    /// a mono RMS is reported for every channel.
    /// </summary>
    public class RMSPassthroughFilter : BGCFilter
    {
        /// <summary>
        /// Copied once at construction; later reads never measure the stream.
        /// </summary>
        private readonly double[] channelRMS;

        public RMSPassthroughFilter(IBGCStream stream, IEnumerable<double> channelRMS) : base(stream)
        {
            this.channelRMS = channelRMS.ToArray();
        }

        public override int Read(float[] data, int offset, int count) => stream.Read(data, offset, count);

        /// <summary>
        /// Channels past the end of the list reuse its last value (a mono RMS on a stereo output);
        /// an empty list reports 0.
        /// </summary>
        public override IEnumerable<double> GetChannelRMS() =>
            Enumerable.Range(0, Channels).Select(c => channelRMS.Length == 0 ? 0.0 : channelRMS[Math.Min(c, channelRMS.Length - 1)]);
    }

    /// <summary>Replaces the presentation constraints of every channel.</summary>
    public class PresentationConstraintsFilter : BGCFilter
    {
        private readonly PresentationConstraints constraints;

        public PresentationConstraintsFilter(IBGCStream stream, PresentationConstraints constraints) : base(stream)
        {
            this.constraints = constraints;
        }

        public override int Read(float[] data, int offset, int count) => stream.Read(data, offset, count);
        public override IEnumerable<double> GetChannelRMS() => stream.GetChannelRMS();
        /// <summary>
        /// Every channel gets the same constraints object.
        /// </summary>
        public override IEnumerable<PresentationConstraints> GetPresentationConstraints() => Enumerable.Repeat(constraints, Channels);
    }

    /// <summary>Repeats a finite stream forever.</summary>
    public class StreamLooper : BGCFilter
    {
        public StreamLooper(IBGCStream stream) : base(stream) { }

        /// <summary>
        /// Reported as endless, so readers such as the clip player take the looping path instead of
        /// reading to the end.
        /// </summary>
        public override int ChannelSamples => int.MaxValue;
        public override int TotalSamples => int.MaxValue;

        /// <summary>
        /// Fills the whole request by rewinding the inner stream each time it runs dry.
        /// </summary>
        public override int Read(float[] data, int offset, int count)
        {
            int total = 0;
            bool rewound = false;
            while (count > 0)
            {
                int got = stream.Read(data, offset, count);
                if (got <= 0)
                {
                    // A read that yields nothing right after a rewind means the inner stream has
                    // no samples, so the loop stops instead of spinning; any successful read
                    // clears the flag.
                    if (rewound) break; // empty stream
                    stream.Reset();
                    rewound = true;
                    continue;
                }
                rewound = false;
                offset += got; count -= got; total += got;
            }
            return total;
        }

        public override IEnumerable<double> GetChannelRMS() => stream.GetChannelRMS();
        /// <summary>
        /// Wraps the position into the inner length: inner 1000 frames, seek 2500 lands on 500. An
        /// inner length of 0 seeks to 0.
        /// </summary>
        public override void Seek(int position) =>
            stream.Seek(stream.ChannelSamples == 0 ? 0 : position % stream.ChannelSamples);
    }

    /// <summary>
    /// Direct-form biquad (audio EQ cookbook coefficients) run over each channel.
    /// </summary>
    public class BiQuadFilter : BGCFilter
    {
        /// <summary>
        /// Coefficients are divided by a0 once, so the per-sample difference equation needs no
        /// division.
        /// </summary>
        private readonly double b0, b1, b2, a1, a2;
        /// <summary>
        /// Per-channel history: the last two inputs and the last two outputs.
        /// </summary>
        private double[] x1, x2, y1, y2;

        private BiQuadFilter(IBGCStream stream, double b0, double b1, double b2, double a0, double a1, double a2) : base(stream)
        {
            this.b0 = b0 / a0; this.b1 = b1 / a0; this.b2 = b2 / a0;
            this.a1 = a1 / a0; this.a2 = a2 / a0;
            ClearState();
        }

        private void ClearState()
        {
            int ch = stream.Channels;
            x1 = new double[ch]; x2 = new double[ch]; y1 = new double[ch]; y2 = new double[ch];
        }

        public static BiQuadFilter Create(IBGCStream stream, string type, double frequency, double q)
        {
            // Normalized angular frequency; 1000 Hz at 44100 Hz gives about 0.1425 rad. Alpha sets
            // the bandwidth from q: with q 0.70710678, alpha is sin(w0) / 1.414.
            double w0 = 2 * Math.PI * frequency / stream.SamplingRate;
            double cos = Math.Cos(w0), alpha = Math.Sin(w0) / (2 * q);
            switch (type)
            {
                case "lowpass": return new BiQuadFilter(stream, (1 - cos) / 2, 1 - cos, (1 - cos) / 2, 1 + alpha, -2 * cos, 1 - alpha);
                case "highpass": return new BiQuadFilter(stream, (1 + cos) / 2, -(1 + cos), (1 + cos) / 2, 1 + alpha, -2 * cos, 1 - alpha);
                case "bandpass": return new BiQuadFilter(stream, alpha, 0, -alpha, 1 + alpha, -2 * cos, 1 - alpha);
                case "notch": return new BiQuadFilter(stream, 1, -2 * cos, 1, 1 + alpha, -2 * cos, 1 - alpha);
                default: throw new ArgumentException($"Unknown biquad type {type}");
            }
        }

        public override int Read(float[] data, int offset, int count)
        {
            int ch = stream.Channels;
            int got = stream.Read(data, offset, count);
            for (int i = 0; i < got; i++)
            {
                int c = i % ch;
                double x = data[offset + i];
                // y[n] = b0 x[n] + b1 x[n-1] + b2 x[n-2] - a1 y[n-1] - a2 y[n-2]; c keeps each
                // channel's history apart within the interleaved data.
                double y = b0 * x + b1 * x1[c] + b2 * x2[c] - a1 * y1[c] - a2 * y2[c];
                x2[c] = x1[c]; x1[c] = x; y2[c] = y1[c]; y1[c] = y;
                data[offset + i] = (float)y;
            }
            return got;
        }

        /// <summary>
        /// History from before a rewind or seek would otherwise bleed into the first samples after
        /// it.
        /// </summary>
        public override void Reset() { ClearState(); base.Reset(); }
        public override void Seek(int position) { ClearState(); base.Seek(position); }
    }

    /// <summary>Pads a stream with silence before and after.</summary>
    public class StreamPadder : BGCFilter
    {
        /// <summary>Where the stimulus sits in the padded result.</summary>
        public enum StimulusPlacement
        {
            /// <summary>Padding goes at the back.</summary>
            Back = 0,
            Center,
            /// <summary>Padding goes at the front.</summary>
            Front,
            MAX
        }

        /// <summary>
        /// Leading and trailing silence in frames, clamped to 0 or more.
        /// </summary>
        private readonly int preFrames;
        private readonly int postFrames;
        /// <summary>
        /// Position within the padded output, in frames.
        /// </summary>
        private int frame;

        public StreamPadder(IBGCStream stream, int preFrames, int postFrames) : base(stream)
        {
            this.preFrames = Math.Max(0, preFrames);
            this.postFrames = Math.Max(0, postFrames);
        }

        /// <summary>
        /// Example: 1.0 s at 44100 Hz around a 30000-frame stimulus leaves 14100 frames of padding;
        /// Center splits it 7050 and 7050, with any odd frame going after. A stimulus longer than
        /// the duration gets no padding and is not cut.
        /// </summary>
        public StreamPadder(IBGCStream stream, double totalDuration, StimulusPlacement placement) : base(stream)
        {
            int total = (int)Math.Round(totalDuration * stream.SamplingRate);
            int pad = Math.Max(0, total - stream.ChannelSamples);
            switch (placement)
            {
                case StimulusPlacement.Front: preFrames = pad; break;
                case StimulusPlacement.Center: preFrames = pad / 2; postFrames = pad - pad / 2; break;
                default: postFrames = pad; break;
            }
        }

        /// <summary>
        /// An endless inner stream stays endless, so the trailing silence is never reached.
        /// </summary>
        public override int ChannelSamples => stream.ChannelSamples == int.MaxValue ? int.MaxValue : preFrames + stream.ChannelSamples + postFrames;

        public override int Read(float[] data, int offset, int count)
        {
            int ch = Channels;
            int total = 0;
            // The request is cut to whole frames, so silence is always written frame by frame.
            count -= count % ch;
            while (count > 0)
            {
                if (frame < preFrames)
                {
                    int n = Math.Min(count / ch, preFrames - frame);
                    Array.Clear(data, offset, n * ch);
                    frame += n; offset += n * ch; count -= n * ch; total += n * ch;
                    continue;
                }
                // Inner phase: when the inner stream returns nothing, frame jumps to the end of
                // the stimulus, so trailing silence starts even if fewer frames came than
                // ChannelSamples promised.
                int inner = stream.ChannelSamples;
                if (inner == int.MaxValue || frame < preFrames + inner)
                {
                    int got = stream.Read(data, offset, count);
                    if (got > 0)
                    {
                        frame += got / ch; offset += got; count -= got; total += got;
                        continue;
                    }
                    frame = preFrames + inner;
                }
                // Trailing silence runs until the padded length; none left means the stream has
                // ended.
                int left = ChannelSamples - frame;
                if (left <= 0) break;
                int m = Math.Min(count / ch, left);
                Array.Clear(data, offset, m * ch);
                frame += m; offset += m * ch; count -= m * ch; total += m * ch;
            }
            return total;
        }

        public override void Reset() { frame = 0; base.Reset(); }
        /// <summary>
        /// The inner stream is sought to the position minus the leading padding, clamped at 0 while
        /// the position is still inside it.
        /// </summary>
        public override void Seek(int position)
        {
            frame = position;
            stream.Seek(Math.Max(0, position - preFrames));
        }
    }

    /// <summary>A window of a stream: skips offset frames and ends after length frames.</summary>
    public class StreamWindow : BGCFilter
    {
        private readonly int start;
        private readonly int length;
        private int frame;
        /// <summary>
        /// Set once the inner stream has been sought to start + frame; Reset and Seek clear it so
        /// the next Read seeks again.
        /// </summary>
        private bool positioned;

        public StreamWindow(IBGCStream stream, int start, int length) : base(stream)
        {
            this.start = Math.Max(0, start);
            // For a finite inner stream the length is cut to what remains after start and kept
            // non-negative: inner 1000 frames, start 800, length 500 gives 200.
            this.length = Math.Max(0, stream.ChannelSamples == int.MaxValue ? length : Math.Min(length, stream.ChannelSamples - this.start));
        }

        public override int ChannelSamples => length;

        public override int Read(float[] data, int offset, int count)
        {
            if (!positioned)
            {
                // Positioned on first read, so measuring the inner stream in between does not move the window.
                stream.Seek(start + frame);
                positioned = true;
            }
            int ch = Channels;
            // Capped at the frames left in the window and rounded down to whole frames; 0 or less
            // means the window is used up.
            int n = Math.Min(count / ch, length - frame) * ch;
            if (n <= 0) return 0;
            int got = stream.Read(data, offset, n);
            frame += got / ch;
            return got;
        }

        public override void Reset() { frame = 0; positioned = false; }
        /// <summary>
        /// The position is clamped to the window length, and the real inner seek is left to the
        /// next Read.
        /// </summary>
        public override void Seek(int position) { frame = Math.Min(position, length); positioned = false; }
    }
}
