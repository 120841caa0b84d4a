using System;
using System.Collections.Generic;
using System.Linq;

namespace RALNOFEN.Audio
{
    /// <summary>
    /// A source of interleaved float samples. Read hands out interleaved samples across all
    /// channels; ChannelSamples is the length of one channel (int.MaxValue for endless streams).
    /// </summary>
    public interface IBGCStream : IDisposable
    {
        int Channels { get; }
        int TotalSamples { get; }
        int ChannelSamples { get; }
        float SamplingRate { get; }

        int Read(float[] data, int offset, int count);
        void Reset();
        void Seek(int position);

        IEnumerable<double> GetChannelRMS();
        IEnumerable<PresentationConstraints> GetPresentationConstraints();
    }

    /// <summary>Base of every stream: the members a stream has to give.</summary>
    public abstract class BGCStream : IBGCStream
    {
        public abstract int Channels { get; }
        public abstract int TotalSamples { get; }
        public abstract int ChannelSamples { get; }
        public abstract float SamplingRate { get; }

        public abstract int Read(float[] data, int offset, int count);
        public abstract void Reset();
        public abstract void Seek(int position);

        public abstract IEnumerable<double> GetChannelRMS();

        public virtual IEnumerable<PresentationConstraints> GetPresentationConstraints() =>
            Enumerable.Repeat<PresentationConstraints>(null, Channels);

        public virtual void Dispose() { }
    }

    /// <summary>A stream that reads from one underlying stream.</summary>
    public abstract class BGCFilter : BGCStream
    {
        protected readonly IBGCStream stream;

        protected BGCFilter(IBGCStream stream)
        {
            this.stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public override int Channels => stream.Channels;
        public override int TotalSamples => Channels * ChannelSamples;
        public override int ChannelSamples => stream.ChannelSamples;
        public override float SamplingRate => stream.SamplingRate;

        public override void Reset() => stream.Reset();
        public override void Seek(int position) => stream.Seek(position);

        private double[] channelRMS;
        public override IEnumerable<double> GetChannelRMS() => channelRMS ??= AudioMath.MeasureRMS(this);

        public override IEnumerable<PresentationConstraints> GetPresentationConstraints() =>
            stream.GetPresentationConstraints();

        public override void Dispose() => stream.Dispose();
    }

    /// <summary>Which ear a single-channel presentation goes to.</summary>
    public enum AudioChannel
    {
        Left = 0,
        Right = 1,
        Both = 2,
        Mono = 3,
        MAX
    }

    public static class AudioChannelExtensions
    {
        public static string ToPresentationName(this AudioChannel channel)
        {
            switch (channel)
            {
                case AudioChannel.Left: return "Left";
                case AudioChannel.Right: return "Right";
                case AudioChannel.Both: return "Both";
                case AudioChannel.Mono: return "Mono";
                default: return channel.ToString();
            }
        }
    }

    /// <summary>
    /// Which RMS a transformed stream reports (the RMS that later level regulation scales by):
    /// Passthrough keeps reporting the input's RMS, Recalculate measures the result.
    /// </summary>
    public enum TransformRMSBehavior
    {
        Passthrough = 0,
        Recalculate,
        MAX
    }

    /// <summary>How a channel's level is to be read by the calibration: which set and at what frequency.</summary>
    public class PresentationConstraints
    {
        public Audiometry.AudiometricCalibration.CalibrationSet CalibrationSet { get; }
        public double Frequency { get; }

        public PresentationConstraints(Audiometry.AudiometricCalibration.CalibrationSet calibrationSet, double frequency)
        {
            CalibrationSet = calibrationSet;
            Frequency = frequency;
        }
    }

    /// <summary>One carrier of a tone complex: frequency in Hz and complex amplitude (magnitude and phase).</summary>
    public readonly struct ComplexCarrierTone
    {
        public readonly double frequency;
        public readonly Mathematics.Complex64 amplitude;

        public ComplexCarrierTone(double frequency, Mathematics.Complex64 amplitude)
        {
            this.frequency = frequency;
            this.amplitude = amplitude;
        }

        public ComplexCarrierTone(double frequency, double amplitude = 1.0)
            : this(frequency, new Mathematics.Complex64(amplitude, 0.0))
        {
        }
    }
}
