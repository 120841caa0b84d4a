/*
 * Declares the setting interfaces that stimulus transforms read (padding, spatial offset, HRTF
 * location, leading ear, level, windowing and per-ear levels), along with the choosable
 * implementations for ear, level and window shape. Each implementation is a property group whose
 * display attributes name the fields an editor shows, and whose interface methods turn those
 * fields into the values a transform needs. WindowerTransform is the one transform here: it reads
 * the chosen window and turns its skirt length into a frame count for the stream's Window call.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli.Transforms
{
    /// <summary>A padding length in seconds.</summary>
    public interface IPaddingDuration
    {
        double GetDuration();
    }

    /// <summary>How a padder lengthens a stream.</summary>
    public interface IPaddingStrategy
    {
        IBGCStream ApplyPadding(IBGCStream inputStream, TransformRMSBehavior rmsBehavior);
    }

    /// <summary>An azimuth in degrees.</summary>
    public interface ISpatialOffset
    {
        double GetOffset();
    }

    /// <summary>Where the HRTF set for spatialization lies.</summary>
    public interface IHRTFSource
    {
        string HRTFPath { get; }
    }

    /// <summary>The ear that leads (or passes) a stimulus.</summary>
    public interface ILeadingEar
    {
        AudioChannel Channel();
    }

    [PropertyChoiceTitle("Left", "")]
    public class LeftLeadingEar : StimulusPropertyGroup, ILeadingEar
    {
        AudioChannel ILeadingEar.Channel() => AudioChannel.Left;
    }

    [PropertyChoiceTitle("Right", "")]
    public class RightLeadingEar : StimulusPropertyGroup, ILeadingEar
    {
        AudioChannel ILeadingEar.Channel() => AudioChannel.Right;
    }

    /// <summary>Left or right with equal chance, drawn on every call.</summary>
    [PropertyChoiceTitle("Random", "")]
    public class RandomLeadingEar : StimulusPropertyGroup, ILeadingEar, IRandomizer
    {
        private Func<System.Random> randomizerGetter;

        AudioChannel ILeadingEar.Channel()
        {
            // Uses the assigned source when one was given and it returns an instance, otherwise a
            // fresh Random with no shared seed; Next(2) gives 0 or 1, drawn again on each call, so
            // successive calls can pick different ears.
            System.Random random = randomizerGetter?.Invoke() ?? new System.Random();
            return random.Next(2) == 0 ? AudioChannel.Left : AudioChannel.Right;
        }

        /// <summary>
        /// Stores the factory rather than a Random, so each Channel call uses whatever instance the
        /// getter returns at that moment.
        /// </summary>
        void IRandomizer.AssignRandomizer(Func<System.Random> randomizerGetter)
        {
            this.randomizerGetter = randomizerGetter;
        }
    }

    /// <summary>A presentation level in dB SPL, or a level per ear when dichotic.</summary>
    public interface IStimulusLevel
    {
        bool IsDichotic();
        double GetStimulusLevel();
        /// <summary>
        /// Two entries, left then right, in the order DichoticStimulusLevel fills them.
        /// </summary>
        double[] GetStimulusLevels();
    }

    [PropertyChoiceTitle("Fixed", "")]
    [DoubleFieldDisplay("Value", "Stimulus Level", 60, -100, 200, "dB")]
    public class FixedStimulusLevel : SimpleValueStore<double>, IStimulusLevel
    {
        bool IStimulusLevel.IsDichotic() => false;
        double IStimulusLevel.GetStimulusLevel() => Value;
        /// <summary>
        /// A non-dichotic level repeats its one value for both ears.
        /// </summary>
        double[] IStimulusLevel.GetStimulusLevels() => new[] { Value, Value };
    }

    [PropertyChoiceTitle("Roving", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Stimulus Level Lower Bound", 50, -100, 200, "dB")]
    [DoubleFieldDisplay("UpperBound", "Stimulus Level Upper Bound", 70, -100, 200, "dB")]
    [DoubleFieldDisplay("CentralValue", "Stimulus Level Central Value", 60, -100, 200, "dB")]
    [DoubleFieldDisplay("RovingRadius", "Stimulus Level Roving Radius", 10, 0, 200, "dB")]
    public class RovingStimulusLevel : RandomizingLinearDoubleProperty, IStimulusLevel
    {
        bool IStimulusLevel.IsDichotic() => false;
        double IStimulusLevel.GetStimulusLevel() => DoubleValue;
        double[] IStimulusLevel.GetStimulusLevels() => new[] { DoubleValue, DoubleValue };
    }

    [PropertyChoiceTitle("Controlled", "")]
    [DoubleFieldDisplay("BaseValue", "Base Stimulus Level", 60, -100, 200, "dB")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Stimulus Level", 0, -100, 200, "dB")]
    [DoubleFieldDisplay("Min", "Minimum Stimulus Level", -20, -100, 200, "dB")]
    [DoubleFieldDisplay("Max", "Maximum Stimulus Level", 90, -100, 200, "dB")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, 1, 200, "")]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, 1, 200, "")]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 2, 0, 200, "dB")]
    public class ControlledStimulusLevel : ControlledSimpleDoubleProperty, IStimulusLevel
    {
        bool IStimulusLevel.IsDichotic() => false;
        double IStimulusLevel.GetStimulusLevel() => GetValue();
        /// <summary>
        /// Calls GetValue once for each ear.
        /// </summary>
        double[] IStimulusLevel.GetStimulusLevels() => new[] { GetValue(), GetValue() };
    }

    [PropertyChoiceTitle("Dichotic", "")]
    [DoubleFieldDisplay("LeftLevel", "Left Stimulus Level", 60, -100, 200, "dB")]
    [DoubleFieldDisplay("RightLevel", "Right Stimulus Level", 60, -100, 200, "dB")]
    public class DichoticStimulusLevel : StimulusPropertyGroup, IStimulusLevel
    {
        [DisplayInputField("LeftLevel")] public double LeftLevel { get; set; }
        [DisplayInputField("RightLevel")] public double RightLevel { get; set; }

        bool IStimulusLevel.IsDichotic() => true;
        /// <summary>
        /// Single-level callers get the louder ear, so 55 and 65 dB give 65.
        /// </summary>
        double IStimulusLevel.GetStimulusLevel() => Math.Max(LeftLevel, RightLevel);
        double[] IStimulusLevel.GetStimulusLevels() => new[] { LeftLevel, RightLevel };
    }

    /// <summary>A ramp shape and its length (the skirt) in seconds.</summary>
    public interface IWindowingFunction
    {
        Windowing.Function GetWindowingFunction();
        double GetWindowSkirtDuration();
    }

    /// <summary>A window shape with its skirt length in milliseconds.</summary>
    [DoubleFieldDisplay("Duration", "Window Duration", 10, 0, 10000, "ms")]
    public abstract class WindowingFunctionBase : StimulusPropertyGroup, IWindowingFunction
    {
        [DisplayInputField("Duration")] public double Duration { get; set; } = 10;

        protected abstract Windowing.Function Function { get; }

        Windowing.Function IWindowingFunction.GetWindowingFunction() => Function;
        /// <summary>
        /// Converts the millisecond setting to seconds, so the default 10 ms becomes 0.01.
        /// </summary>
        double IWindowingFunction.GetWindowSkirtDuration() => 0.001 * Duration;
    }

    [PropertyChoiceTitle("Hamming", "")]
    public class HammingWindow : WindowingFunctionBase
    {
        protected override Windowing.Function Function => Windowing.Function.Hamming;
    }

    [PropertyChoiceTitle("Hann", "")]
    public class HannWindow : WindowingFunctionBase
    {
        protected override Windowing.Function Function => Windowing.Function.Hann;
    }

    [PropertyChoiceTitle("Blackman-Harris", "")]
    public class BlackmanHarrisWindow : WindowingFunctionBase
    {
        protected override Windowing.Function Function => Windowing.Function.BlackmanHarris;
    }

    [PropertyChoiceTitle("Sine", "")]
    public class SineWindow : WindowingFunctionBase
    {
        protected override Windowing.Function Function => Windowing.Function.Sine;
    }

    [PropertyChoiceTitle("Triangular", "")]
    public class TriangularWindow : WindowingFunctionBase
    {
        protected override Windowing.Function Function => Windowing.Function.Triangular;
    }

    [PropertyChoiceTitle("Square", "")]
    public class SquareWindow : WindowingFunctionBase
    {
        protected override Windowing.Function Function => Windowing.Function.Square;
    }

    /// <summary>Onset and offset ramps.</summary>
    [PropertyChoiceTitle("Windower")]
    public class WindowerTransform : TransformBase
    {
        [PropertyGroupTitle("Windowing Function", "")]
        [AppendSelection(
            typeof(HammingWindow),
            typeof(HannWindow),
            typeof(BlackmanHarrisWindow),
            typeof(SineWindow),
            typeof(TriangularWindow),
            typeof(SquareWindow))]
        public IWindowingFunction WindowingFunction { get; set; }

        /// <summary>
        /// The skirt in frames is rounded up: 10 ms at 22050 Hz is 220.5 and becomes 221, while a
        /// zero duration gives 0 frames. WindowingFunction must be set before this runs.
        /// </summary>
        protected override IBGCStream ApplyTransform(IBGCStream inputStream) =>
            inputStream.Window(WindowingFunction.GetWindowingFunction(),
                (int)Math.Ceiling(inputStream.SamplingRate * WindowingFunction.GetWindowSkirtDuration()));
    }

    /// <summary>The level of the louder ear, in dB.</summary>
    public interface ILouderEarLevel
    {
        double GetLevel();
    }

    /// <summary>The level of the softer ear, in dB, given the louder ear's.</summary>
    public interface ISofterEarLevel
    {
        double GetLevel(double targetLevel);
    }

    /// <summary>How carrier or band frequencies are spread between two bounds.</summary>
    public enum FrequencyDistribution
    {
        Exponential = 0,
        Linear,
        UniformExponential,
        UniformLinear,
        /// <summary>
        /// Follows the last real distribution and names none itself.
        /// </summary>
        MAX
    }
}
