/*
 * Computes window shapes and builds gain envelopes from them for fading sounds in and out.
 * Windowing.Value evaluates a full window, and Onset takes its rising first half so that a ramp of
 * n frames reaches the window peak just after frame n-1. CosineEnvelope uses Onset directly for
 * opening ramps and mirrors the frame index for closing ones. EnvelopeConcatenator chains
 * envelopes by handing each frame to the envelope whose span contains it.
 */
using System;

namespace RALNOFEN.Audio
{
    /// <summary>Window shapes used for onset/offset ramps.</summary>
    public static class Windowing
    {
        public enum Function
        {
            Hamming = 0,
            Hann,
            /// <summary>
            /// Hanning shares Hann's value, so the members after it continue from 2, and MAX is 6.
            /// </summary>
            Hanning = Hann,
            BlackmanHarris,
            Sine,
            Triangular,
            Square,
            /// <summary>
            /// MAX has no case in Value, so passing it throws.
            /// </summary>
            MAX
        }

        /// <summary>Value of a full window of the given length at sample i (0 to length-1).</summary>
        public static double Value(Function function, int i, int length)
        {
            // A window of length 0 or 1 has no span, so this return also avoids dividing by zero
            // below.
            if (length <= 1) return 1.0;
            // x runs from 0 at the first sample to 1 at the last.
            double x = (double)i / (length - 1);
            switch (function)
            {
                case Function.Hamming: return 0.54 - 0.46 * Math.Cos(2 * Math.PI * x);
                case Function.Hann: return 0.5 - 0.5 * Math.Cos(2 * Math.PI * x);
                case Function.BlackmanHarris:
                    return 0.35875 - 0.48829 * Math.Cos(2 * Math.PI * x) + 0.14128 * Math.Cos(4 * Math.PI * x) - 0.01168 * Math.Cos(6 * Math.PI * x);
                case Function.Sine: return Math.Sin(Math.PI * x);
                case Function.Triangular: return 1.0 - Math.Abs(2 * x - 1);
                case Function.Square: return 1.0;
                default: throw new ArgumentException($"Unexpected window function: {function}");
            }
        }

        /// <summary>Rising half-window gain at frame i of a ramp of rampLength frames.</summary>
        public static double Onset(Function function, int i, int rampLength) =>
            i >= rampLength ? 1.0 : Value(function, i, 2 * rampLength);
    }
}

namespace RALNOFEN.Audio.Envelopes
{
    /// <summary>A gain curve over frames. Samples is int.MaxValue for an endless envelope.</summary>
    public interface IBGCEnvelopeStream
    {
        int Samples { get; }
        float SamplingRate { get; }
        double Gain(int frame);
    }

    /// <summary>A constant gain (1 by default), endless unless a length is given.</summary>
    public class ConstantEnvelope : IBGCEnvelopeStream
    {
        private readonly double value;
        public int Samples { get; }
        /// <summary>
        /// The rate is fixed at 44100 whatever the sound uses.
        /// </summary>
        public float SamplingRate => 44100f;

        public ConstantEnvelope(double value = 1.0, int samples = int.MaxValue)
        {
            this.value = value;
            Samples = samples;
        }

        /// <summary>
        /// The gain ignores the frame, even beyond Samples.
        /// </summary>
        public double Gain(int frame) => value;
    }

    /// <summary>Raised-cosine ramps.</summary>
    public class CosineEnvelope : IBGCEnvelopeStream
    {
        private readonly Windowing.Function function;
        private readonly bool opening;
        public int Samples { get; }
        public float SamplingRate => 44100f;

        private CosineEnvelope(Windowing.Function function, double duration, bool opening)
        {
            this.function = function;
            this.opening = opening;
            // The length is at least one frame. For example, 0.01 s gives 441 frames.
            Samples = Math.Max(1, (int)Math.Round(duration * SamplingRate));
        }

        /// <summary>A Hamming half-window ramp of duration seconds, rising when open is true, else falling.</summary>
        public static CosineEnvelope HammingWindow(double duration, bool open) =>
            new CosineEnvelope(Windowing.Function.Hamming, duration, open);

        public static CosineEnvelope HannWindow(double duration, bool open) =>
            new CosineEnvelope(Windowing.Function.Hann, duration, open);

        /// <summary>
        /// Opening ramps feed the frame through directly. Closing ramps mirror it, so frame 0 gets
        /// the peak-side value and the last frame gets the window start (0 for Hann, 0.08 for
        /// Hamming).
        /// </summary>
        public double Gain(int frame) =>
            Windowing.Onset(function, opening ? frame : Samples - 1 - frame, Samples);
    }

    /// <summary>Envelopes one after another.</summary>
    public class EnvelopeConcatenator : IBGCEnvelopeStream
    {
        private readonly IBGCEnvelopeStream[] envelopes;
        public float SamplingRate => 44100f;

        public EnvelopeConcatenator(params IBGCEnvelopeStream[] envelopes)
        {
            this.envelopes = envelopes;
        }

        public int Samples
        {
            get
            {
                long sum = 0;
                foreach (var e in envelopes)
                {
                    // One endless part makes the whole envelope endless. The long sum clamps
                    // finite totals that would overflow int.
                    if (e.Samples == int.MaxValue) return int.MaxValue;
                    sum += e.Samples;
                }
                return (int)Math.Min(sum, int.MaxValue);
            }
        }

        /// <summary>
        /// Subtracts each part's length until the frame falls inside a part. For example, with
        /// parts of 441 and 441 frames, frame 500 becomes frame 59 of the second part. Parts after
        /// an endless one are never reached.
        /// </summary>
        public double Gain(int frame)
        {
            foreach (var e in envelopes)
            {
                if (frame < e.Samples) return e.Gain(frame);
                frame -= e.Samples;
            }
            // Past the end of all parts, the gain is silence.
            return 0.0;
        }
    }
}
