/*
 * Gives the softer-ear tone level in dB through ISofterEarLevel.GetLevel, which receives the
 * louder target level. Only RatioSofterEarLevel uses that argument, placing the softer tone a
 * fixed number of dB relative to the target. The fixed, roving and controlled classes ignore it
 * and return their own value, and the disabled choice returns NaN instead of a level.
 */
using RALNOFEN.Parameters;
using System;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Disabled")]
    public class DisabledSofterEarLevel : StimulusPropertyGroup, ISofterEarLevel
    {
        double ISofterEarLevel.GetLevel(double targetLevel)
        {
            // NaN stands for "no softer tone"; a caller checking this result needs double.IsNaN,
            // since NaN compares unequal to every value, including itself.
            return Double.NaN;
        }
    }

    [DoubleFieldDisplay(nameof(Value), "Softer Tone Level", defaultValue:50, minValue: -100, maxValue: 200, "dB")]
    public class FixedSofterEarLevel : SimpleValueStore<double>, ISofterEarLevel
    {
        double ISofterEarLevel.GetLevel(double targetLevel)
        {
            // The targetLevel argument is ignored, so this level stays put when the louder-ear
            // level changes.
            return Value;
        }
    }

    [EnumDropdownDisplay(nameof(GenerationFrequency), "Generation Frequency", defaultValue:2, "GenFreq023")]
    [DoubleFieldDisplay(nameof(LowerBound), "Softer Tone Lower Bound", defaultValue: 47, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(UpperBound), "Softer Tone Level Upper Bound", defaultValue: 53, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(CentralValue), "Softer Tone Level Central Value", defaultValue: 50, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(RovingRadius), "Softer Tone Level Roving Radius", defaultValue: 3, minValue: 0, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(RovingRadialFactor), "Softer Tone Level Roving Radial Factor", defaultValue: 2, minValue: 1, maxValue: 100_000, "")]
    public class RovingSofterEarLevel : RandomizingDoubleProperty, ISofterEarLevel
    {
        /// <summary>
        /// Also ignores targetLevel; the value comes from RandomizingDoubleProperty.
        /// </summary>
        double ISofterEarLevel.GetLevel(double targetLevel)
        {
            return DoubleValue;
        }
    }

    [DoubleFieldDisplay(nameof(BaseValue), "Base Softer Tone Level", defaultValue: 50, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(ConvergenceValue), "Convergence Softer Tone Level", defaultValue: 0, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(Min), "Minimum Softer Tone Level", defaultValue: -20, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(Max), "Maximum Softer Tone Level", defaultValue: 90, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(BaseMajorFactor), "Base Major Factor", defaultValue: 2, minValue: 1, maxValue: 200, "")]
    [DoubleFieldDisplay(nameof(StepsToMajorFactor), "Steps To Major Factor", defaultValue: 10, minValue: 1, maxValue: 200, "")]
    [DoubleFieldDisplay(nameof(BaseStepSize), "Base Step Size", defaultValue: 2, minValue: 0, maxValue: 200, "dB")]
    public class ControlledSofterEarLevel : ControlledSimpleDoubleProperty, ISofterEarLevel
    {
        double ISofterEarLevel.GetLevel(double targetLevel)
        {
            return GetValue();
        }
    }

    [PropertyChoiceTitle("Fixed Ratio")]
    [DoubleFieldDisplay(nameof(Value), "Softer/Louder Target Level Ratio", defaultValue: -10, minValue: -100, maxValue: 200, "dB")]
    public class RatioSofterEarLevel : SimpleValueStore<double>, ISofterEarLevel
    {
        /// <summary>
        /// An offset in dB, not a multiplicative ratio: a 60 dB target with the default Value of
        /// -10 gives 50 dB, and a positive Value makes the softer tone louder than the target.
        /// </summary>
        double ISofterEarLevel.GetLevel(double targetLevel)
        {
            return targetLevel + Value;
        }
    }
}
