/*
 * Provides audio streams that deliver interleaved float samples through a shared Read, Reset and
 * Seek interface, along with math helpers for reading and analysing them. A stream is either
 * finite or endless, and endless is marked by int.MaxValue in ChannelSamples and TotalSamples; the
 * helpers check this marker before they allocate buffers. The adder and concatenator pull from
 * their child streams on each Read and pass Reset, Seek and Dispose on to them, so each child
 * keeps its own read position. Measuring RMS reads a stream and then resets it, which moves any
 * ongoing playback back to its start.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Audio
{
    internal static class AudioMath
    {
        /// <summary>
        /// Used as the rate of the generated streams and as the fallback rate for empty composite
        /// streams.
        /// </summary>
        public const float DefaultSamplingRate = 44100f;

        /// <summary>All interleaved samples of a finite stream, read from its start.</summary>
        public static float[] ReadAll(IBGCStream stream)
        {
            // A TotalSamples of int.MaxValue could not be allocated, so endless streams are
            // rejected before allocation.
            if (stream.ChannelSamples == int.MaxValue)
                throw new InvalidOperationException("Cannot read all samples of an endless stream. Truncate it first.");
            // The reset before reading makes the read start at sample zero after any earlier
            // reads, and the reset after reading leaves the stream back at its start for the
            // caller.
            stream.Reset();
            float[] data = new float[stream.TotalSamples];
            int read = 0;
            while (read < data.Length)
            {
                int got = stream.Read(data, read, data.Length - read);
                // A read of zero or less means the stream ended early, and the loop would
                // otherwise never finish.
                if (got <= 0) break;
                read += got;
            }
            stream.Reset();
            // After a short read, the array length equals the number of samples actually
            // delivered.
            if (read < data.Length) Array.Resize(ref data, read);
            return data;
        }

        /// <summary>Per-channel RMS. Endless streams are measured over their first second.</summary>
        public static double[] MeasureRMS(IBGCStream stream)
        {
            int channels = stream.Channels;
            float[] data;
            if (stream.ChannelSamples == int.MaxValue)
            {
                stream.Reset();
                // One second holds channels times rate samples, so stereo at 44100 Hz gives 88200
                // floats.
                data = new float[channels * (int)stream.SamplingRate];
                int read = 0, got;
                while (read < data.Length && (got = stream.Read(data, read, data.Length - read)) > 0) read += got;
                stream.Reset();
            }
            else
            {
                data = ReadAll(stream);
            }
            return MeasureRMS(data, channels);
        }

        /// <summary>
        /// Sample i belongs to channel i % channels, and each channel's RMS is the square root of
        /// its mean square over whole frames. A trailing partial frame is ignored: 7 samples in 2
        /// channels give 3 frames, so only samples 0 to 5 count.
        /// </summary>
        public static double[] MeasureRMS(float[] data, int channels)
        {
            double[] sums = new double[channels];
            int frames = data.Length / channels;
            for (int i = 0; i < frames * channels; i++)
                sums[i % channels] += data[i] * (double)data[i];
            // Data shorter than one frame gives 0 instead of dividing by zero.
            return sums.Select(s => frames == 0 ? 0.0 : Math.Sqrt(s / frames)).ToArray();
        }

        /// <summary>
        /// Returns the smallest power of two not below n, so 1000 gives 1024 and any n of 1 or less
        /// gives 1.
        /// </summary>
        public static int NextPowerOfTwo(int n)
        {
            int p = 1;
            while (p < n) p <<= 1;
            return p;
        }

        /// <summary>In-place radix-2 FFT (inverse when inverse is true, unscaled).</summary>
        public static void FFT(double[] re, double[] im, bool inverse)
        {
            // The butterfly stages assume that n is a power of two and that im has the same length
            // as re.
            int n = re.Length;
            // Bit-reversal permutation: j holds the bit-reversed index of i and is advanced by
            // carrying from the top bit down, and swapping only when i < j swaps each pair once.
            // With n = 8, i = 1 pairs with 4 and i = 3 pairs with 6.
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    (re[i], re[j]) = (re[j], re[i]);
                    (im[i], im[j]) = (im[j], im[i]);
                }
            }
            // Each stage merges blocks of length len. The twiddle step is e^(-2πi/len) for the
            // forward transform and e^(+2πi/len) for the inverse, and the inverse output is n
            // times the signal, so callers must divide by n.
            for (int len = 2; len <= n; len <<= 1)
            {
                double ang = 2 * Math.PI / len * (inverse ? 1 : -1);
                double wr = Math.Cos(ang), wi = Math.Sin(ang);
                for (int i = 0; i < n; i += len)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int a = i + k, b = i + k + len / 2;
                        double tr = re[b] * cr - im[b] * ci;
                        double ti = re[b] * ci + im[b] * cr;
                        re[b] = re[a] - tr; im[b] = im[a] - ti;
                        re[a] += tr; im[a] += ti;
                        // The twiddle advances by complex multiplication instead of calling cos
                        // and sin for each k.
                        double ncr = cr * wr - ci * wi;
                        ci = cr * wi + ci * wr;
                        cr = ncr;
                    }
                }
            }
        }
    }

    /// <summary>A finite stream over an array of interleaved samples.</summary>
    public class SimpleAudioClip : BGCStream
    {
        /// <summary>
        /// The caller's array is stored by reference, so later changes to it show up in reads.
        /// </summary>
        public readonly float[] Samples;
        private readonly int channels;
        private readonly float samplingRate;
        private int position;
        /// <summary>
        /// Computed on the first GetChannelRMS call and kept afterwards.
        /// </summary>
        private double[] channelRMS;

        public override int Channels => channels;
        public override int TotalSamples => Samples.Length;
        /// <summary>
        /// Integer division gives whole frames and drops a trailing partial frame, which
        /// TotalSamples still counts.
        /// </summary>
        public override int ChannelSamples => Samples.Length / channels;
        public override float SamplingRate => samplingRate;

        public SimpleAudioClip(float[] samples, int channels = 1, float samplingRate = AudioMath.DefaultSamplingRate)
        {
            Samples = samples ?? throw new ArgumentNullException(nameof(samples));
            // Channel counts below 1 become 1, so the divisions by channels stay defined.
            this.channels = Math.Max(1, channels);
            this.samplingRate = samplingRate;
        }

        public override int Read(float[] data, int offset, int count)
        {
            // Clamped to the remaining samples; at the end this returns 0, which readers take as
            // the end of the stream, and a negative count also gives 0.
            int n = Math.Max(0, Math.Min(count, Samples.Length - position));
            Array.Copy(Samples, position, data, offset, n);
            position += n;
            return n;
        }

        public override void Reset() => position = 0;
        /// <summary>
        /// Takes a frame index, converts it to a sample index and clamps it to the array, so a
        /// stereo seek to 10 sets position 20.
        /// </summary>
        public override void Seek(int position) => this.position = Math.Max(0, Math.Min(Samples.Length, position * channels));
        public override IEnumerable<double> GetChannelRMS() => channelRMS ??= AudioMath.MeasureRMS(Samples, channels);
    }

    /// <summary>An endless mono sine: amplitude is the peak.</summary>
    public class SineWave : BGCStream
    {
        private readonly double amplitude;
        private readonly double frequency;
        private readonly double phase;
        /// <summary>
        /// Counts samples since the start, so successive reads continue the waveform without a
        /// phase jump.
        /// </summary>
        private int position;

        public override int Channels => 1;
        public override int TotalSamples => int.MaxValue;
        public override int ChannelSamples => int.MaxValue;
        public override float SamplingRate => AudioMath.DefaultSamplingRate;

        public SineWave(double amplitude, double frequency, double initialPhase = 0.0)
        {
            this.amplitude = amplitude;
            this.frequency = frequency;
            phase = initialPhase;
        }

        /// <summary>The carrier's magnitude is the peak and its argument the starting phase (cosine phase).</summary>
        public SineWave(ComplexCarrierTone carrier)
            : this(carrier.amplitude.Magnitude, carrier.frequency, carrier.amplitude.Phase + Math.PI / 2)
        {
        }

        public override int Read(float[] data, int offset, int count)
        {
            // Phase step per sample in radians; 441 Hz at 44100 Hz gives 2π/100, a period of 100
            // samples.
            double w = 2 * Math.PI * frequency / SamplingRate;
            for (int i = 0; i < count; i++)
                data[offset + i] = (float)(amplitude * Math.Sin(w * position++ + phase));
            // Always fills and returns the full count, so the end of this stream is never
            // signalled by a zero read.
            return count;
        }

        public override void Reset() => position = 0;
        public override void Seek(int position) => this.position = position;
        /// <summary>
        /// RMS is computed from the formula peak/√2, giving about 0.7071 for amplitude 1, without
        /// reading any samples.
        /// </summary>
        public override IEnumerable<double> GetChannelRMS() => new[] { Math.Abs(amplitude) / Math.Sqrt(2) };
    }

    /// <summary>Silence of a given length (channel samples), or endless when none is given.</summary>
    public class SilenceStream : BGCStream
    {
        private readonly int channels;
        private readonly int channelSamples;
        private int position;

        public override int Channels => channels;
        /// <summary>
        /// Endless silence keeps the int.MaxValue marker instead of multiplying it by the channel
        /// count.
        /// </summary>
        public override int TotalSamples => channelSamples == int.MaxValue ? int.MaxValue : channels * channelSamples;
        public override int ChannelSamples => channelSamples;
        public override float SamplingRate => AudioMath.DefaultSamplingRate;

        public SilenceStream(int channels = 1, int channelSamples = int.MaxValue)
        {
            this.channels = channels;
            this.channelSamples = channelSamples;
        }

        public override int Read(float[] data, int offset, int count)
        {
            // Endless silence fills the whole request, and finite silence is clamped to the
            // samples that remain.
            int n = channelSamples == int.MaxValue ? count : Math.Max(0, Math.Min(count, TotalSamples - position));
            Array.Clear(data, offset, n);
            position += n;
            return n;
        }

        public override void Reset() => position = 0;
        /// <summary>
        /// Converts a frame index into an interleaved sample position.
        /// </summary>
        public override void Seek(int position) => this.position = position * channels;
        public override IEnumerable<double> GetChannelRMS() => new double[channels];
    }

    /// <summary>Sums streams sample by sample; mono inputs are spread to every channel. Ends with the longest input.</summary>
    public class StreamAdder : BGCStream
    {
        /// <summary>
        /// Read mixes these children in list order.
        /// </summary>
        private readonly List<IBGCStream> streams = new List<IBGCStream>();
        private double[] channelRMS;
        /// <summary>
        /// Scratch buffer reused across reads and grown only when a request needs more room.
        /// </summary>
        private float[] buffer = new float[0];
        private int position;

        public StreamAdder() { }
        public StreamAdder(params IBGCStream[] streams) : this((IEnumerable<IBGCStream>)streams) { }
        public StreamAdder(IEnumerable<IBGCStream> streams)
        {
            foreach (var s in streams) AddStream(s);
        }

        public void AddStream(IBGCStream stream)
        {
            streams.Add(stream);
            // Adding a stream changes the mix, so the cached RMS is cleared.
            channelRMS = null;
        }

        /// <summary>
        /// Output width is the widest input, and output length is the longest input, so any endless
        /// input makes the sum endless because int.MaxValue wins Max.
        /// </summary>
        public override int Channels => streams.Count == 0 ? 1 : streams.Max(s => s.Channels);
        public override int ChannelSamples => streams.Count == 0 ? 0 : streams.Max(s => s.ChannelSamples);
        public override int TotalSamples => ChannelSamples == int.MaxValue ? int.MaxValue : Channels * ChannelSamples;
        /// <summary>
        /// The first stream sets the rate, and the rates of the other streams are not compared with
        /// it.
        /// </summary>
        public override float SamplingRate => streams.Count == 0 ? AudioMath.DefaultSamplingRate : streams[0].SamplingRate;

        public override int Read(float[] data, int offset, int count)
        {
            int channels = Channels;
            int total = TotalSamples;
            count = Math.Max(0, Math.Min(count, total - position));
            // Trimmed to whole output frames, so a request of 5 in stereo becomes 4.
            count -= count % channels;
            // Cleared because every child is added into this region.
            Array.Clear(data, offset, count);
            foreach (var s in streams)
            {
                int sc = s.Channels;
                // Asks for the same number of frames in the child's own layout: 4 stereo output
                // samples are 2 frames, so a mono child is asked for 2 samples.
                int want = count / channels * sc;
                if (buffer.Length < want) buffer = new float[want];
                int got = 0, r;
                while (got < want && (r = s.Read(buffer, got, want - got)) > 0) got += r;
                int frames = got / sc;
                for (int f = 0; f < frames; f++)
                    for (int c = 0; c < channels; c++)
                        data[offset + f * channels + c] += buffer[f * sc + (sc == 1 ? 0 : Math.Min(c, sc - 1))];
            }
            position += count;
            return count;
        }

        public override void Reset()
        {
            position = 0;
            foreach (var s in streams) s.Reset();
        }

        public override void Seek(int position)
        {
            // Children receive the frame index, and this stream's position is kept in interleaved
            // samples.
            this.position = position * Channels;
            foreach (var s in streams) s.Seek(position);
        }

        /// <summary>
        /// Measured by reading the mix itself, which resets every child; an endless mix is measured
        /// over its first second.
        /// </summary>
        public override IEnumerable<double> GetChannelRMS() => channelRMS ??= AudioMath.MeasureRMS(this);
        public override IEnumerable<PresentationConstraints> GetPresentationConstraints() =>
            streams.Count == 0 ? base.GetPresentationConstraints() : streams[0].GetPresentationConstraints();
        /// <summary>
        /// Disposing the adder disposes every child it holds.
        /// </summary>
        public override void Dispose() { foreach (var s in streams) s.Dispose(); }
    }

    /// <summary>Plays streams one after another. All must have the same channel count.</summary>
    public class StreamConcatenator : BGCStream
    {
        private readonly List<IBGCStream> streams = new List<IBGCStream>();
        /// <summary>
        /// Index of the child that is being read.
        /// </summary>
        private int current;
        private int position;
        private double[] channelRMS;

        public StreamConcatenator() { }
        public StreamConcatenator(params IBGCStream[] streams) : this((IEnumerable<IBGCStream>)streams) { }
        public StreamConcatenator(IEnumerable<IBGCStream> streams)
        {
            foreach (var s in streams) AddStream(s);
        }

        public void AddStream(IBGCStream stream)
        {
            if (stream == null) return;
            // The first stream fixes the channel count; a mismatch throws, and a null stream is
            // ignored without error.
            if (streams.Count > 0 && stream.Channels != streams[0].Channels)
                throw new ArgumentException($"StreamConcatenator needs equal channel counts: {streams[0].Channels} and {stream.Channels}.");
            streams.Add(stream);
            channelRMS = null;
        }

        public override int Channels => streams.Count == 0 ? 1 : streams[0].Channels;
        public override int ChannelSamples
        {
            get
            {
                // The sum is kept in a long so it cannot wrap; an endless child makes the whole
                // stream endless, and a total at or above int.MaxValue is reported as that same
                // endless marker.
                long sum = 0;
                foreach (var s in streams)
                {
                    if (s.ChannelSamples == int.MaxValue) return int.MaxValue;
                    sum += s.ChannelSamples;
                }
                return (int)Math.Min(sum, int.MaxValue);
            }
        }
        public override int TotalSamples => ChannelSamples == int.MaxValue ? int.MaxValue : Channels * ChannelSamples;
        public override float SamplingRate => streams.Count == 0 ? AudioMath.DefaultSamplingRate : streams[0].SamplingRate;

        public override int Read(float[] data, int offset, int count)
        {
            int total = 0;
            while (count > 0 && current < streams.Count)
            {
                // A child may return fewer samples than requested, so the loop keeps filling from
                // the current offset.
                int got = streams[current].Read(data, offset, count);
                if (got <= 0)
                {
                    current++;
                    // The next child is reset so it plays from its start.
                    if (current < streams.Count) streams[current].Reset();
                    continue;
                }
                offset += got; count -= got; total += got;
            }
            position += total;
            return total;
        }

        public override void Reset()
        {
            current = 0;
            position = 0;
            foreach (var s in streams) s.Reset();
        }

        public override void Seek(int position)
        {
            // Resets everything, then skips whole children that fit inside the target. With
            // children of 100 and 50 frames, a seek to 120 moves to the second child and seeks it
            // to frame 20.
            Reset();
            int remaining = position;
            // Using <= means a seek that lands exactly on a boundary starts the next child at
            // frame 0.
            while (current < streams.Count && streams[current].ChannelSamples <= remaining)
            {
                remaining -= streams[current].ChannelSamples;
                current++;
            }
            // A seek past the end leaves current equal to the count, so later reads return 0.
            if (current < streams.Count) streams[current].Seek(remaining);
            this.position = position * Channels;
        }

        /// <summary>
        /// Reads the whole concatenation and then resets it; an endless one is measured over its
        /// first second.
        /// </summary>
        public override IEnumerable<double> GetChannelRMS() => channelRMS ??= AudioMath.MeasureRMS(this);
        public override void Dispose() { foreach (var s in streams) s.Dispose(); }
    }
}
