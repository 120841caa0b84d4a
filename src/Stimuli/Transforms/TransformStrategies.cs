/*
 * Defines the strategy objects that stimulus transforms plug in: critical-frequency sources for
 * filters, stream delays, interaural time difference (ITD) injectors, amplitude modulators with
 * their ear layouts, and an audiometric level setter. Each strategy shows its settings as
 * display-attributed properties and does its work through one interface method that takes a stream
 * and returns a new one. The sample- and time-based delay and ITD variants turn their setting into
 * a whole frame count and pass it to Center. The phase reencoder instead renders the signal and
 * shifts it in the frequency domain with its own FFT. Modulation shapes give a gain per time, and
 * the feature classes decide whether both ears get that gain or the right ear gets its complement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Calibration;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms.Filters
{
    public enum SimpleFilterType
    {
        Bandpass = 0,
        Highpass,
        Lowpass,
        Notch,
        MAX
    }

    public static class SimpleFilterTypeExtensions
    {
        public static string ToDisplayName(this SimpleFilterType filterType)
        {
            switch (filterType)
            {
                case SimpleFilterType.Bandpass: return "Bandpass";
                case SimpleFilterType.Highpass: return "Highpass";
                case SimpleFilterType.Lowpass: return "Lowpass";
                case SimpleFilterType.Notch: return "Notch";
                // The default case covers MAX, which reads "MAX", and any cast integer outside the
                // named values, e.g. (SimpleFilterType)7 gives "7".
                default: return filterType.ToString();
            }
        }
    }

    /// <summary>A filter's critical (or centre) frequency in Hz.</summary>
    public interface ICriticalFrequency
    {
        double GetCriticalFrequency();
    }

    [PropertyChoiceTitle("Fixed", "")]
    [DoubleFieldDisplay("Value", "Critical Frequency", 1000, 0, 100000, "Hz")]
    public class FixedCriticalFrequency : SimpleValueStore<double>, ICriticalFrequency
    {
        double ICriticalFrequency.GetCriticalFrequency() => Value;
    }

    [PropertyChoiceTitle("Roving", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Critical Frequency Lower Bound", 500, 0, 100000, "Hz")]
    [DoubleFieldDisplay("UpperBound", "Critical Frequency Upper Bound", 2000, 0, 100000, "Hz")]
    [DoubleFieldDisplay("CentralValue", "Critical Frequency Central Value", 1000, 0, 100000, "Hz")]
    [DoubleFieldDisplay("RovingRadius", "Critical Frequency Roving Radius", 500, 0, 100000, "Hz")]
    [DoubleFieldDisplay("RovingRadialFactor", "Critical Frequency Roving Radial Factor", 2, 1, 100000, "")]
    public class RovingCriticalFrequency : RandomizingDoubleProperty, ICriticalFrequency
    {
        /// <summary>
        /// Defers to the randomizing base's DoubleValue, so when a new frequency is drawn is
        /// decided by that base, not here.
        /// </summary>
        double ICriticalFrequency.GetCriticalFrequency() => DoubleValue;
    }

    [PropertyChoiceTitle("Controlled", "")]
    [DoubleFieldDisplay("BaseValue", "Base Critical Frequency", 1000, 0, 100000, "Hz")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Critical Frequency", 0, 0, 100000, "Hz")]
    [DoubleFieldDisplay("Min", "Minimum Critical Frequency", 20, 0, 100000, "Hz")]
    [DoubleFieldDisplay("Max", "Maximum Critical Frequency", 20000, 0, 100000, "Hz")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, 1, 100000, "")]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, 1, 100000, "")]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 10, 0, 100000, "Hz")]
    public class ControlledCriticalFrequency : ControlledSimpleDoubleProperty, ICriticalFrequency
    {
        /// <summary>
        /// Each call asks the controlled base through GetValue; this class keeps no state of its
        /// own.
        /// </summary>
        double ICriticalFrequency.GetCriticalFrequency() => GetValue();
    }
}

namespace Stimuli.Transforms.Delay
{
    /// <summary>Delays a stream (leading silence).</summary>
    public interface IDelayStrategy
    {
        IBGCStream ApplyDelay(IBGCStream inputStream);
    }

    [PropertyChoiceTitle("Sample Shift", "")]
    [IntFieldDisplay("Samples", "Delay", 0, 0, 1000000, "samples")]
    public class SampleShiftDelayStrategy : StimulusPropertyGroup, IDelayStrategy
    {
        [DisplayInputField("Samples")] public int Samples { get; set; }

        /// <summary>
        /// Passes Samples as Center's first argument and zero as the second, with no rate
        /// conversion, so the same count is a shorter delay at a higher sampling rate.
        /// </summary>
        IBGCStream IDelayStrategy.ApplyDelay(IBGCStream inputStream) => inputStream.Center(Samples, 0);
    }

    [PropertyChoiceTitle("Time Shift", "")]
    [DoubleFieldDisplay("Delay", "Delay", 0, 0, 100000, "ms")]
    public class TimeShiftDelayStrategy : StimulusPropertyGroup, IDelayStrategy
    {
        [DisplayInputField("Delay")] public double Delay { get; set; }

        /// <summary>
        /// Converts milliseconds to the nearest whole frame: 10 ms at 48000 Hz gives 0.001 × 10 ×
        /// 48000 = 480 frames, and anything under half a frame rounds to zero.
        /// </summary>
        IBGCStream IDelayStrategy.ApplyDelay(IBGCStream inputStream) =>
            inputStream.Center((int)Math.Round(0.001 * Delay * inputStream.SamplingRate), 0);
    }
}

namespace Stimuli.Transforms.ITDInjector
{
    /// <summary>Makes a stereo stream in which the leading ear hears the sound earlier.</summary>
    public interface IITDStrategy
    {
        IBGCStream ApplyITD(IBGCStream inputStream, AudioChannel leadingChannel);
    }

    /// <summary>
    /// Shared by the sample- and time-based ITD strategies, which differ only in how they reach a
    /// whole frame count.
    /// </summary>
    internal static class ITD
    {
        /// <summary>Delays the lagging ear by the given frames (mono input is first made stereo).</summary>
        public static IBGCStream Delay(IBGCStream inputStream, AudioChannel leadingChannel, int frames)
        {
            // Upmixes first so both ears can be taken apart by index below, even when the input is
            // mono.
            IBGCStream stereo = inputStream.SafeStereoUpChannel();
            // Index of the lagging ear: a Right lead makes the left (0) lag, while a Left lead, or
            // any other channel value, makes the right (1) lag.
            int lagging = leadingChannel == AudioChannel.Right ? 0 : 1;
            // The two Center calls mirror each other, with frames after the lead and frames before
            // the lag, so the lag sits frames later and both ears gain the same count.
            IBGCStream lead = stereo.IsolateChannel(1 - lagging).Center(0, frames);
            IBGCStream lag = stereo.IsolateChannel(lagging).Center(frames, 0);
            // Maps lead and lag back to left and right: when lagging is 0, left is the lag and
            // right is the lead.
            IBGCStream left = lagging == 0 ? lag : lead;
            IBGCStream right = lagging == 0 ? lead : lag;
            // Each one-channel stream is placed in its own output side and the two are summed, so
            // each ear holds only its own signal.
            return new StreamAdder(left.SelectiveUpChannel(AudioChannel.Left), right.SelectiveUpChannel(AudioChannel.Right));
        }
    }

    [PropertyChoiceTitle("Sample Shift", "")]
    [IntFieldDisplay("Samples", "ITD", 10, 0, 10000, "samples")]
    public class SampleShiftITDStrategy : StimulusPropertyGroup, IITDStrategy
    {
        [DisplayInputField("Samples")] public int Samples { get; set; }

        IBGCStream IITDStrategy.ApplyITD(IBGCStream inputStream, AudioChannel leadingChannel) =>
            ITD.Delay(inputStream, leadingChannel, Samples);
    }

    [PropertyChoiceTitle("Time Delay", "")]
    [DoubleFieldDisplay("Delay", "ITD", 500, 0, 100000, "μs")]
    public class TimeDelayITDStrategy : StimulusPropertyGroup, IITDStrategy
    {
        [DisplayInputField("Delay")] public double Delay { get; set; }

        /// <summary>
        /// Converts microseconds to whole frames: 500 μs at 44100 Hz is 22.05, rounded to 22, so
        /// the 0.05-frame remainder is dropped; the phase reencoder keeps such fractions.
        /// </summary>
        IBGCStream IITDStrategy.ApplyITD(IBGCStream inputStream, AudioChannel leadingChannel) =>
            ITD.Delay(inputStream, leadingChannel, (int)Math.Round(1e-6 * Delay * inputStream.SamplingRate));
    }

    /// <summary>
    /// Whole-stream phase delay in the frequency domain, so sub-sample ITDs are kept: the lagging
    /// ear's spectrum is rotated by e^{-iωτ}.
    /// </summary>
    [PropertyChoiceTitle("Phase Reencoder", "")]
    [DoubleFieldDisplay("Delay", "ITD", 500, 0, 100000, "μs")]
    public class PhaseReencoderITDStrategy : StimulusPropertyGroup, IITDStrategy
    {
        [DisplayInputField("Delay")] public double Delay { get; set; }

        IBGCStream IITDStrategy.ApplyITD(IBGCStream inputStream, AudioChannel leadingChannel)
        {
            // Only the first channel of multichannel input is used; it feeds both ears, one of
            // them delayed.
            IBGCStream mono = inputStream.Channels == 1 ? inputStream : inputStream.IsolateChannel(0);
            float[] samples = mono.Samples();
            // FFT size is the smallest power of two at least twice the length, e.g. 1000 samples
            // give 2048. The zero padding gives the circular shift room, so a delay shorter than
            // the padding wraps into silence rather than onto the start. Empty input leaves n at
            // 1.
            int n = 1;
            while (n < samples.Length * 2) n <<= 1;
            double[] re = new double[n], im = new double[n];
            for (int i = 0; i < samples.Length; i++) re[i] = samples[i];
            // Delay in fractional frames: 500 μs is 24 frames at 48000 Hz and an unrounded 22.05
            // at 44100 Hz.
            FourierDelay(re, im, 1e-6 * Delay * mono.SamplingRate);
            float[] stereo = new float[samples.Length * 2];
            int lagging = leadingChannel == AudioChannel.Right ? 0 : 1;
            for (int i = 0; i < samples.Length; i++)
            {
                // Interleaved output with left at even and right at odd indices. The leading ear
                // gets the untouched samples and the lagging ear the shifted ones, and the shifted
                // tail past the original length is dropped.
                stereo[2 * i + 1 - lagging] = samples[i];
                stereo[2 * i + lagging] = (float)re[i];
            }

            return new SimpleAudioClip(stereo, 2, mono.SamplingRate);
        }

        /// <summary>
        /// Shifts the real signal in re by delayFrames through a forward FFT, a phase rotation and
        /// an inverse FFT, then writes the result back into re; re.Length must be a power of two
        /// for Transform.
        /// </summary>
        private static void FourierDelay(double[] re, double[] im, double delayFrames)
        {
            int n = re.Length;
            var spectrum = new System.Numerics.Complex[n];
            for (int i = 0; i < n; i++) spectrum[i] = new System.Numerics.Complex(re[i], 0);
            Transform(spectrum, false);
            for (int k = 0; k < n; k++)
            {
                // Bins above n/2 stand for negative frequencies, e.g. n 8 and k 6 give −2. This
                // keeps the rotation conjugate-symmetric, so the inverse is real apart from
                // rounding; bin n/2 counts as positive.
                int signedK = k <= n / 2 ? k : k - n;
                // Multiplies bin k by e^(−2πi·k·d/n), which by the shift theorem delays the signal
                // by d frames and leaves each magnitude unchanged.
                spectrum[k] *= System.Numerics.Complex.FromPolarCoordinates(1.0, -2 * Math.PI * signedK * delayFrames / n);
            }

            Transform(spectrum, true);
            // Transform does not scale, so the inverse is divided by n here, and the leftover
            // imaginary part is discarded.
            for (int i = 0; i < n; i++) re[i] = spectrum[i].Real / n;
        }

        /// <summary>
        /// In-place iterative radix-2 FFT that needs n to be a power of two; the inverse only flips
        /// the twiddle sign and leaves 1/n scaling to the caller.
        /// </summary>
        private static void Transform(System.Numerics.Complex[] data, bool inverse)
        {
            int n = data.Length;
            // Bit-reversal permutation: j tracks the reversed value of i by clearing the carried
            // high bits and setting the first clear one, so for n 8, i 1 gives j 4 and i 3 gives j
            // 6.
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                // Swapping only when i < j exchanges each pair once, since a second swap would
                // undo it.
                if (i < j) (data[i], data[j]) = (data[j], data[i]);
            }

            // Butterfly stages double the block length from 2 up to n; w is the primitive len-th
            // root of unity, with a negative exponent forward and a positive one for the inverse.
            for (int len = 2; len <= n; len <<= 1)
            {
                var w = System.Numerics.Complex.FromPolarCoordinates(1.0, 2 * Math.PI / len * (inverse ? 1 : -1));
                for (int i = 0; i < n; i += len)
                {
                    var wk = System.Numerics.Complex.One;
                    for (int k = 0; k < len / 2; k++)
                    {
                        var a = data[i + k];
                        // The upper half-block is weighted by the running twiddle wk = w^k before
                        // it is summed with and subtracted from the lower half.
                        var b = data[i + k + len / 2] * wk;
                        data[i + k] = a + b;
                        data[i + k + len / 2] = a - b;
                        wk *= w;
                    }
                }
            }
        }
    }
}

namespace Stimuli.Transforms.AmplitudeModulation
{
    /// <summary>A modulation gain curve: gain at time t (seconds) of a stream lasting duration seconds.</summary>
    public interface IAmplitudeModulator
    {
        double Gain(double t, double duration);
    }

    /// <summary>How the modulator is put on the ears.</summary>
    public interface IModulatorFeature
    {
        IBGCStream ApplyModulator(IBGCStream inputStream, IAmplitudeModulator modulator);
    }

    [DoubleFieldDisplay("Rate", "Modulation Rate", 4, 0, 100000, "Hz")]
    [DoubleFieldDisplay("Depth", "Modulation Depth", 1, 0, 1, "")]
    public abstract class PeriodicModulator : StimulusPropertyGroup, IAmplitudeModulator
    {
        [DisplayInputField("Rate")] public double Rate { get; set; } = 4;
        [DisplayInputField("Depth")] public double Depth { get; set; } = 1;

        public abstract double Gain(double t, double duration);
    }

    /// <summary>1 - depth (1 + cos)/2 ... starts at its minimum.</summary>
    [PropertyChoiceTitle("Negative Cosine", "")]
    public class NegativeCosineModulator : PeriodicModulator
    {
        /// <summary>
        /// Equals 1 − Depth at t 0 and rises to 1 half a period later, so Depth 1 and Rate 4 give 0
        /// at t 0 and 1 at 0.125 s; duration is not used.
        /// </summary>
        public override double Gain(double t, double duration) =>
            1.0 - Depth * (1.0 + Math.Cos(2 * Math.PI * Rate * t)) / 2.0;
    }

    [PropertyChoiceTitle("Sine", "")]
    public class SineModulator : PeriodicModulator
    {
        /// <summary>
        /// Dividing by 1 + Depth puts the peak at 1: Depth 1 runs from 0 to 1 and gives 0.5 at t 0,
        /// while Depth 0 gives a constant 1.
        /// </summary>
        public override double Gain(double t, double duration) =>
            (1.0 + Depth * Math.Sin(2 * Math.PI * Rate * t)) / (1.0 + Depth);
    }

    /// <summary>A sine modulation whose depth follows a half-sine over the whole stream.</summary>
    [PropertyChoiceTitle("Sine-Modulated Envelope", "")]
    public class SineModulatedEnvelopeModulator : PeriodicModulator
    {
        public override double Gain(double t, double duration)
        {
            // Local depth is scaled by sin(πt/duration), which is 0 at both ends and full Depth at
            // the midpoint; a zero, negative or infinite duration keeps full Depth throughout.
            double depth = Depth * (duration > 0 && !double.IsInfinity(duration) ? Math.Sin(Math.PI * t / duration) : 1.0);
            // The divisor uses full Depth, not the local depth, so the peak stays below 1 away
            // from the midpoint, and the gain at t 0 is 1/(1 + Depth).
            return (1.0 + depth * Math.Sin(2 * Math.PI * Rate * t)) / (1.0 + Depth);
        }
    }

    internal static class Modulation
    {
        /// <summary>
        /// Queries the modulator per frame at f / rate seconds, e.g. frame 22050 at 44100 Hz is 0.5
        /// s; duration is read once, before any filter runs.
        /// </summary>
        public static IBGCStream Apply(IBGCStream stream, IAmplitudeModulator modulator, bool invertRight)
        {
            double rate = stream.SamplingRate;
            double duration = stream.Duration();
            if (!invertRight)
                return new GainFunctionFilter(stream, f => modulator.Gain(f / rate, duration));
            IBGCStream stereo = stream.SafeStereoUpChannel();
            IBGCStream left = new GainFunctionFilter(stereo.IsolateChannel(0), f => modulator.Gain(f / rate, duration));
            // The right ear gets 1 − gain, so the two ears' gains sum to 1 at every frame, e.g.
            // 0.5 each for a Sine modulator with Depth 1 at t 0.
            IBGCStream right = new GainFunctionFilter(stereo.IsolateChannel(1), f => 1.0 - modulator.Gain(f / rate, duration));
            return new StreamAdder(left.SelectiveUpChannel(AudioChannel.Left), right.SelectiveUpChannel(AudioChannel.Right));
        }
    }

    /// <summary>The same modulation in every channel.</summary>
    [PropertyChoiceTitle("Standard", "")]
    public class StandardModulator : StimulusPropertyGroup, IModulatorFeature
    {
        IBGCStream IModulatorFeature.ApplyModulator(IBGCStream inputStream, IAmplitudeModulator modulator) =>
            Modulation.Apply(inputStream, modulator, false);
    }

    /// <summary>The right ear gets the complementary modulation (its envelope is inverted).</summary>
    [PropertyChoiceTitle("Interaural Inversion", "")]
    public class InterauralInversionModulator : StimulusPropertyGroup, IModulatorFeature
    {
        IBGCStream IModulatorFeature.ApplyModulator(IBGCStream inputStream, IAmplitudeModulator modulator) =>
            Modulation.Apply(inputStream, modulator, true);
    }
}

namespace Stimuli.Transforms.Audiometry
{
    /// <summary>Sets the level through the calibration of the stream's presentation constraints.</summary>
    [PropertyChoiceTitle("Audiometric Level Regulator")]
    [EnumDropdownDisplay("CalibrationSource", "Calibration Source", 0)]
    public class AudiometricLevelRegulatorTransform : TransformBase
    {
        [AppendSelection(typeof(FixedStimulusLevel), typeof(RovingStimulusLevel), typeof(ControlledStimulusLevel))]
        public IStimulusLevel StimulusLevel { get; set; }

        [DisplayInputField("CalibrationSource")]
        public Source CalibrationSource { get; set; }

        /// <summary>
        /// Only the single level reaches NormalizerFilter, so a dichotic 55/65 dB setting is
        /// applied as 65 dB. StimulusLevel must be set before the transform runs.
        /// </summary>
        protected override IBGCStream ApplyTransform(IBGCStream inputStream) =>
            new NormalizerFilter(inputStream, StimulusLevel.GetStimulusLevel(), CalibrationSource);
    }
}
