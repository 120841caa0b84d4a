/*
 * Provides the duration choices and carrier distributions that stimuli read, along with the
 * frequency-modulation enums and the digit-sequence spacing. Duration choices take milliseconds
 * from the editor and return seconds; the ones with a standard value pass the target flag on to
 * GetValue, and the others ignore it. Carrier distributions yield ComplexCarrierTone sequences.
 * These are single tones (fixed or roving), harmonic complexes built by HarmonicCarriers, or bands
 * of random-phase carriers whose amplitudes are scaled so their squared magnitudes sum to 1. Band
 * distributions take their Random from the getter handed over through IRandomizer, and fall back
 * to a fresh unseeded Random when none is set. NoiseCarrierDistribution builds on the band: it
 * draws each frequency at random and can vary each carrier's level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli
{
    /// <summary>A stimulus duration in seconds, for the target or the standard interval.</summary>
    public interface ISimulusDuration
    {
        /// <summary>
        /// The target flag chooses between the target and the standard interval; the result is in
        /// seconds.
        /// </summary>
        double GetStimulusDuration(bool target);
    }

    [PropertyChoiceTitle("Fixed", "")]
    [DoubleFieldDisplay("Value", "Stimulus Duration", 500, 0, 100000, "ms")]
    public class FixedSimpleStimulusDuration : SimpleValueStore<double>, ISimulusDuration
    {
        /// <summary>
        /// The target flag is ignored; the default 500 ms gives 0.5 s for both intervals.
        /// </summary>
        double ISimulusDuration.GetStimulusDuration(bool target) => 0.001 * Value;
    }

    /// <summary>The value for target intervals; its standard behavior gives the standard intervals' (the same value, or a standard value of its own).</summary>
    [PropertyChoiceTitle("Fixed", "")]
    [DoubleFieldDisplay("Value", "Stimulus Duration", 500, 0, 100000, "ms")]
    [DoubleFieldDisplay("StandardValue", "Standard Stimulus Duration", 500, 0, 100000, "ms")]
    public class FixedStimulusDuration : SimpleDoubleValueStore, ISimulusDuration
    {
        /// <summary>
        /// GetValue(target) picks the target or the standard value in milliseconds before the
        /// conversion to seconds.
        /// </summary>
        double ISimulusDuration.GetStimulusDuration(bool target) => 0.001 * GetValue(target);
    }

    [PropertyChoiceTitle("Roving", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Stimulus Duration Lower Bound", 300, 0, 100000, "ms")]
    [DoubleFieldDisplay("UpperBound", "Stimulus Duration Upper Bound", 700, 0, 100000, "ms")]
    [DoubleFieldDisplay("CentralValue", "Stimulus Duration Central Value", 500, 0, 100000, "ms")]
    [DoubleFieldDisplay("RovingRadius", "Stimulus Duration Roving Radius", 200, 0, 100000, "ms")]
    [DoubleFieldDisplay("RovingRadialFactor", "Stimulus Duration Roving Radial Factor", 2, 1, 100000, "")]
    public class RovingStimulusDuration : RandomizingDoubleProperty, ISimulusDuration
    {
        /// <summary>
        /// The roving draw ignores the target flag, so both intervals use the current draw.
        /// </summary>
        double ISimulusDuration.GetStimulusDuration(bool target) => 0.001 * DoubleValue;
    }

    [PropertyChoiceTitle("Controlled", "")]
    [DoubleFieldDisplay("BaseValue", "Base Stimulus Duration", 500, 0, 100000, "ms")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Stimulus Duration", 0, 0, 100000, "ms")]
    [DoubleFieldDisplay("Min", "Minimum Stimulus Duration", 10, 0, 100000, "ms")]
    [DoubleFieldDisplay("Max", "Maximum Stimulus Duration", 5000, 0, 100000, "ms")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, 1, 100000, "")]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, 1, 100000, "")]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 10, 0, 100000, "ms")]
    public class ControlledSimpleStimulusDuration : ControlledSimpleDoubleProperty, ISimulusDuration
    {
        /// <summary>
        /// The single controlled value serves both intervals, converted from milliseconds to
        /// seconds.
        /// </summary>
        double ISimulusDuration.GetStimulusDuration(bool target) => 0.001 * GetValue();
    }

    /// <summary>The controlled value for target intervals, StandardValue for standard ones.</summary>
    [PropertyChoiceTitle("Controlled", "")]
    [DoubleFieldDisplay("BaseValue", "Base Stimulus Duration", 500, 0, 100000, "ms")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Stimulus Duration", 0, 0, 100000, "ms")]
    [DoubleFieldDisplay("Min", "Minimum Stimulus Duration", 10, 0, 100000, "ms")]
    [DoubleFieldDisplay("Max", "Maximum Stimulus Duration", 5000, 0, 100000, "ms")]
    [DoubleFieldDisplay("StandardValue", "Standard Stimulus Duration", 500, 0, 100000, "ms")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, 1, 100000, "")]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, 1, 100000, "")]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 10, 0, 100000, "ms")]
    public class ControlledStimulusDuration : ControlledDoubleProperty, ISimulusDuration
    {
        /// <summary>
        /// Unlike the simple controlled choice, the target flag goes through, so standard intervals
        /// can use their own duration.
        /// </summary>
        double ISimulusDuration.GetStimulusDuration(bool target) => 0.001 * GetValue(target);
    }

    /// <summary>
    /// Like a band, but each carrier's frequency is drawn between the bounds (uniformly, on a log
    /// scale unless the distribution is linear); its amplitude follows the amplitude distribution,
    /// and the amplitude factor draws each carrier's level at random around it.
    /// </summary>
    [PropertyChoiceTitle("Noise", "")]
    [DoubleFieldDisplay("LowerBound", "Noise Lower Bound", 20, 20, 20000, "Hz")]
    [DoubleFieldDisplay("UpperBound", "Noise Upper Bound", 16000, 20, 20000, "Hz")]
    [IntFieldDisplay("CarrierCount", "Carrier Count", 1000, 1, 100000, "carriers")]
    public class NoiseCarrierDistribution : FM.BandCarrierDistribution, FM.ICarrierDistribution
    {
        /// <summary>
        /// The default, UniformExponential, falls into the default branch of Frequency, giving
        /// log-uniform frequencies.
        /// </summary>
        public Transforms.FrequencyDistribution FrequencyDistribution { get; set; } = Transforms.FrequencyDistribution.UniformExponential;

        public AmplitudeDistribution AmplitudeDistribution { get; set; } = AmplitudeDistribution.Flat;

        /// <summary>
        /// Only Factor4D widens the level draw; None leaves every carrier at amplitude 1 before the
        /// power scaling.
        /// </summary>
        public AmplitudeFactor AmplitudeFactor { get; set; } = AmplitudeFactor.None;

        /// <summary>
        /// This overrides the base's evenly spaced frequencies: the carrier index is ignored and
        /// each frequency is drawn from the random source passed in.
        /// </summary>
        protected override double Frequency(int i, System.Random random)
        {
            switch (FrequencyDistribution)
            {
                case Transforms.FrequencyDistribution.Linear:
                case Transforms.FrequencyDistribution.UniformLinear:
                    // Uniform in Hz: with bounds 20 and 16000, a draw of 0.5 gives 20 + 15980 ×
                    // 0.5 = 8010 Hz.
                    return LowerBound + (UpperBound - LowerBound) * random.NextDouble();
                default:
                    // Uniform on a log scale: with bounds 20 and 16000, a draw of 0.5 gives 20 ×
                    // 800^0.5 ≈ 566 Hz, so each octave gets equal weight. This needs a positive
                    // LowerBound; the editor's minimum is 20 Hz.
                    return LowerBound * Math.Pow(UpperBound / LowerBound, random.NextDouble());
            }
        }

        /// <summary>
        /// The band's carriers, each level drawn within the amplitude factor's range (4 dB for
        /// Factor4D), the whole rescaled to unit power.
        /// </summary>
        IEnumerable<ComplexCarrierTone> FM.ICarrierDistribution.GetCarrierTones(bool target)
        {
            // Re-implementing the interface here means calls through ICarrierDistribution on this
            // class reach this method, not the base one. The randomizer is read once, because with
            // no getter assigned the Randomizer property would create a new Random on every
            // access.
            System.Random random = Randomizer;
            // Level range in dB: 4 for Factor4D, 0 otherwise.
            double rangeDB = AmplitudeFactor == AmplitudeFactor.Factor4D ? 4.0 : 0.0;
            // CarrierCount sets the list capacity; the editor allows 1 to 100000 carriers.
            var tones = new List<ComplexCarrierTone>(CarrierCount);
            double power = 0;
            for (int i = 0; i < CarrierCount; i++)
            {
                // The dB offset is rangeDB × (u − 0.5), which lies in [−2, +2) dB for Factor4D.
                // For example, u = 0.75 gives +1 dB, so the amplitude is 10^(1/20) ≈ 1.122. With a
                // 0 dB range every amplitude is exactly 1.
                double amplitude = Math.Pow(10, rangeDB * (random.NextDouble() - 0.5) / 20);
                // The squared magnitudes are summed before scaling, because the random phase
                // leaves the magnitude unchanged.
                power += amplitude * amplitude;
                // C# evaluates arguments left to right, so each carrier draws its level, then its
                // frequency, then its phase. Reordering these draws changes every tone produced
                // from a given seed.
                tones.Add(new ComplexCarrierTone(Frequency(i, random),
                    RALNOFEN.Mathematics.Complex64.FromPolarCoordinates(amplitude, 2 * Math.PI * random.NextDouble())));
            }
            // Dividing by the root of the summed power makes the squared magnitudes sum to 1. For
            // example, 1000 carriers at amplitude 1 give power 1000 and a scale of about 0.0316.
            // Power is 0 only when no carriers were made, and then the sequence is empty anyway.
            double scale = power > 0 ? 1.0 / Math.Sqrt(power) : 0;
            // Unlike the base iterator, the random draws all happen when this method is called, so
            // enumerating the result again gives the same tones.
            return tones.Select(t => new ComplexCarrierTone(t.frequency, t.amplitude * scale));
        }
    }

    /// <summary>How the carriers' amplitudes follow their frequency: Flat gives all the same.</summary>
    public enum AmplitudeDistribution
    {
        /// <summary>
        /// Flat is the only member.
        /// </summary>
        Flat = 0
    }

    /// <summary>The range within which each carrier's level is drawn: none, or 4 dB.</summary>
    public enum AmplitudeFactor
    {
        None = 0,
        Factor4D
    }
}

namespace Stimuli.FM
{
    /// <summary>What one ear hears in a frequency-modulation trial.</summary>
    public enum FMBehavior
    {
        Silence = 0,
        Reference,
        Modulated,
        InverseModulated,
        MAX
    }

    /// <summary>What the ear opposite the modulated one hears.</summary>
    public enum FMOtherEar
    {
        Reference = 0,
        Silence,
        MAX
    }

    /// <summary>How both ears are modulated together.</summary>
    public enum FMBothEarsModulation
    {
        Diotic = 0,
        Inverted,
        MAX
    }

    /// <summary>
    /// Labels for the editor. Values without a case, such as MAX, fall back to the enum name.
    /// </summary>
    public static class FMEnumExtensions
    {
        public static string ToDisplayName(this FMOtherEar otherEar)
        {
            switch (otherEar)
            {
                case FMOtherEar.Reference: return "Reference";
                case FMOtherEar.Silence: return "Silence";
                default: return otherEar.ToString();
            }
        }

        public static string ToDisplayName(this FMBothEarsModulation modulation)
        {
            switch (modulation)
            {
                case FMBothEarsModulation.Diotic: return "Diotic";
                case FMBothEarsModulation.Inverted: return "Inverted";
                default: return modulation.ToString();
            }
        }
    }

    /// <summary>The behavior of each ear, indexed 0 (left) and 1 (right).</summary>
    public interface IModulationPresentation
    {
        FMBehavior[] GetBehavior();
    }

    /// <summary>Modulation rate in Hz.</summary>
    public interface IFrequencyModulationRate
    {
        double GetFrequencyModulationRate(bool target);
    }

    /// <summary>Modulation range (peak frequency excursion) in Hz.</summary>
    public interface IFrequencyModulationRange
    {
        double GetFrequencyModulationRange(bool target);
    }

    [PropertyChoiceTitle("Fixed", "")]
    [DoubleFieldDisplay("Value", "Modulation Range", 100, 0, 100000, "Hz")]
    [DoubleFieldDisplay("StandardValue", "Standard Modulation Range", 0, 0, 100000, "Hz")]
    public class FixedFrequencyModulationRange : SimpleDoubleValueStore, IFrequencyModulationRange
    {
        /// <summary>
        /// Returned in Hz with no scaling; the target flag chooses between Value and the standard
        /// value.
        /// </summary>
        double IFrequencyModulationRange.GetFrequencyModulationRange(bool target) => GetValue(target);
    }

    [PropertyChoiceTitle("Controlled", "")]
    [DoubleFieldDisplay("BaseValue", "Base Modulation Range", 100, 0, 100000, "Hz")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Modulation Range", 0, 0, 100000, "Hz")]
    [DoubleFieldDisplay("Min", "Minimum Modulation Range", 0, 0, 100000, "Hz")]
    [DoubleFieldDisplay("Max", "Maximum Modulation Range", 10000, 0, 100000, "Hz")]
    [DoubleFieldDisplay("StandardValue", "Standard Modulation Range", 0, 0, 100000, "Hz")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, 1, 100000)]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, 1, 100000)]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 10, 0, 100000, "Hz")]
    public class ControlledFrequencyModulationRange : ControlledDoubleProperty, IFrequencyModulationRange
    {
        /// <summary>
        /// The controlled range is in Hz, and the target flag passes through to the controlled
        /// property.
        /// </summary>
        double IFrequencyModulationRange.GetFrequencyModulationRange(bool target) => GetValue(target);
    }

    /// <summary>The carriers of a trial's tone (frequency and complex amplitude each).</summary>
    public interface ICarrierDistribution
    {
        IEnumerable<ComplexCarrierTone> GetCarrierTones(bool target);
    }

    [PropertyChoiceTitle("Fixed Single Tone", "")]
    [DoubleFieldDisplay("Value", "Carrier Frequency", 1000, 20, 20000, "Hz")]
    public class FixedSingleToneCarrierDistribution : SimpleValueStore<double>, ICarrierDistribution
    {
        /// <summary>
        /// This is an iterator, so Value is read only when the sequence is enumerated, and it
        /// yields exactly one carrier.
        /// </summary>
        IEnumerable<ComplexCarrierTone> ICarrierDistribution.GetCarrierTones(bool target)
        {
            yield return new ComplexCarrierTone(Value);
        }
    }

    [PropertyChoiceTitle("Roving Single Tone", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Carrier Frequency Lower Bound", 500, 20, 20000, "Hz")]
    [DoubleFieldDisplay("UpperBound", "Carrier Frequency Upper Bound", 2000, 20, 20000, "Hz")]
    [DoubleFieldDisplay("CentralValue", "Carrier Frequency Central Value", 1000, 20, 20000, "Hz")]
    [DoubleFieldDisplay("RovingRadius", "Carrier Frequency Roving Radius", 500, 0, 20000, "Hz")]
    [DoubleFieldDisplay("RovingRadialFactor", "Carrier Frequency Roving Radial Factor", 2, 1, 100000)]
    public class RovingSingleToneCarrierDistribution : RandomizingDoubleProperty, ICarrierDistribution
    {
        IEnumerable<ComplexCarrierTone> ICarrierDistribution.GetCarrierTones(bool target)
        {
            // Also an iterator: DoubleValue is read at enumeration time, so it reflects the draw
            // that is current then.
            yield return new ComplexCarrierTone(DoubleValue);
        }
    }

    /// <summary>Carriers of random phase spread exponentially between the bounds, equal amplitude summing to unit power.</summary>
    [PropertyChoiceTitle("Band", "")]
    [DoubleFieldDisplay("LowerBound", "Band Lower Bound", 500, 20, 20000, "Hz")]
    [DoubleFieldDisplay("UpperBound", "Band Upper Bound", 2000, 20, 20000, "Hz")]
    [IntFieldDisplay("CarrierCount", "Carrier Count", 20, 1, 10000, "carriers")]
    public class BandCarrierDistribution : StimulusPropertyGroup, ICarrierDistribution, IRandomizer
    {
        /// <summary>
        /// These defaults match the editor defaults in the attributes above: 500 Hz, 2000 Hz and 20
        /// carriers.
        /// </summary>
        [DisplayInputField("LowerBound")] public double LowerBound { get; set; } = 500;
        [DisplayInputField("UpperBound")] public double UpperBound { get; set; } = 2000;
        [DisplayInputField("CarrierCount")] public int CarrierCount { get; set; } = 20;

        /// <summary>
        /// Set through IRandomizer.AssignRandomizer; SoundBase does this when it is built, so every
        /// group below one stimulus shares that renderer's Random.
        /// </summary>
        protected Func<System.Random> randomizerGetter;
        /// <summary>
        /// With no getter assigned, or a getter that returns null, every access creates a new
        /// unseeded Random.
        /// </summary>
        protected System.Random Randomizer => randomizerGetter?.Invoke() ?? new System.Random();

        void IRandomizer.AssignRandomizer(Func<System.Random> randomizerGetter) => this.randomizerGetter = randomizerGetter;

        /// <summary>
        /// The carriers are spaced evenly on a log scale from LowerBound to UpperBound. For
        /// example, 3 carriers between 500 and 2000 Hz lie at 500 × 4^(i/2), which is 500, 1000 and
        /// 2000 Hz. A count of 1 or less gives LowerBound, which avoids dividing by zero.
        /// </summary>
        protected virtual double Frequency(int i, System.Random random) =>
            CarrierCount <= 1 ? LowerBound : LowerBound * Math.Pow(UpperBound / LowerBound, i / (double)(CarrierCount - 1));

        IEnumerable<ComplexCarrierTone> ICarrierDistribution.GetCarrierTones(bool target)
        {
            // This runs on each enumeration, since the method is an iterator; every pass through
            // the sequence draws new phases.
            System.Random random = Randomizer;
            // Equal amplitudes of 1/√N make the squared magnitudes sum to 1; 20 carriers get about
            // 0.224 each. Max(1, …) keeps the root defined when the count is 0 or less, and the
            // loop then yields nothing.
            double amplitude = 1.0 / Math.Sqrt(Math.Max(1, CarrierCount));
            for (int i = 0; i < CarrierCount; i++)
            {
                // The phase is drawn uniformly in [0, 2π) from the same Random for each carrier.
                yield return new ComplexCarrierTone(Frequency(i, random),
                    RALNOFEN.Mathematics.Complex64.FromPolarCoordinates(amplitude, 2 * Math.PI * random.NextDouble()));
            }
        }
    }

    /// <summary>A harmonic complex: the fundamental and its harmonics up to HarmonicCount, equal amplitude.</summary>
    [PropertyChoiceTitle("Fixed Harmonic Complex", "")]
    [DoubleFieldDisplay("Value", "Fundamental Frequency", 200, 20, 20000, "Hz")]
    [IntFieldDisplay("HarmonicCount", "Harmonic Count", 5, 1, 100, "harmonics")]
    public class FixedHarmonicComplexCarrierDistribution : SimpleValueStore<double>, ICarrierDistribution
    {
        [DisplayInputField("HarmonicCount")] public int HarmonicCount { get; set; } = 5;

        /// <summary>
        /// Value is the fundamental, in Hz.
        /// </summary>
        IEnumerable<ComplexCarrierTone> ICarrierDistribution.GetCarrierTones(bool target) =>
            HarmonicCarriers.Get(Value, HarmonicCount);
    }

    [PropertyChoiceTitle("Roving Harmonic Complex", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Fundamental Lower Bound", 100, 20, 20000, "Hz")]
    [DoubleFieldDisplay("UpperBound", "Fundamental Upper Bound", 400, 20, 20000, "Hz")]
    [DoubleFieldDisplay("CentralValue", "Fundamental Central Value", 200, 20, 20000, "Hz")]
    [DoubleFieldDisplay("RovingRadius", "Fundamental Roving Radius", 100, 0, 20000, "Hz")]
    [DoubleFieldDisplay("RovingRadialFactor", "Fundamental Roving Radial Factor", 2, 1, 100000)]
    [IntFieldDisplay("HarmonicCount", "Harmonic Count", 5, 1, 100, "harmonics")]
    public class RovingHarmonicComplexCarrierDistribution : RandomizingDoubleProperty, ICarrierDistribution
    {
        [DisplayInputField("HarmonicCount")] public int HarmonicCount { get; set; } = 5;

        /// <summary>
        /// DoubleValue is read when this method is called, before HarmonicCarriers.Get starts,
        /// unlike the roving single tone, which reads it at enumeration.
        /// </summary>
        IEnumerable<ComplexCarrierTone> ICarrierDistribution.GetCarrierTones(bool target) =>
            HarmonicCarriers.Get(DoubleValue, HarmonicCount);
    }

    internal static class HarmonicCarriers
    {
        /// <summary>
        /// Harmonic h sits at fundamental × h, with amplitude 1/√count. For example, 200 Hz with 5
        /// harmonics gives 200, 400, 600, 800 and 1000 Hz at about 0.447 each. A count of 0 or less
        /// yields nothing.
        /// </summary>
        public static IEnumerable<ComplexCarrierTone> Get(double fundamental, int count)
        {
            double amplitude = 1.0 / Math.Sqrt(Math.Max(1, count));
            for (int h = 1; h <= count; h++)
            {
                yield return new ComplexCarrierTone(fundamental * h, amplitude);
            }
        }
    }
}

namespace Stimuli.DigitSequence
{
    public interface IDigitCount
    {
        int GetDigitCount();
    }

    /// <summary>The silence between digits, in seconds.</summary>
    public interface IInterDigitInterval
    {
        double GetDuration();
    }

    [PropertyChoiceTitle("Roving", "")]
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 2, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Duration Lower Bound", 300, 0, 10000, "ms")]
    [DoubleFieldDisplay("UpperBound", "Duration Upper Bound", 700, 0, 10000, "ms")]
    [DoubleFieldDisplay("CentralValue", "Duration Central Value", 500, 0, 10000, "ms")]
    [DoubleFieldDisplay("RovingRadius", "Duration Roving Radius", 200, 0, 10000, "ms")]
    public class RovingInterDigitInterval : RandomizingLinearDoubleProperty, IInterDigitInterval
    {
        /// <summary>
        /// The drawn DoubleValue is in milliseconds; 0.001 turns it into seconds, so a draw of 500
        /// ms gives 0.5 s.
        /// </summary>
        double IInterDigitInterval.GetDuration() => 0.001 * DoubleValue;
    }
}
